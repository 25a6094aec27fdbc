/*
 * Drives the mining loop through simulated time and checks what it pays. A minute of play must
 * earn gold and experience without logging errors. A big stone must split when damaged, and stars
 * must either fall through the gears or return to their pool once they pass the edge.
 */
using Qarth;
using UnityEngine;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class MiningTests
    {
        [Fact]
        public void MiningLoopPaysGoldExpAndShowsTheDestroyCount()
        {
            // The error count is taken before start so the final check fails if any error is
            // logged during the minute of play.
            int errors = Log.errors.Count;
            TestGame.Start();

            Player.Run(60);

            Assert.True(TestGame.player.GetGoldCount() > 100);
            Assert.True(TestGame.player.GetCurrentExp() > 0);
            Assert.Equal(TestGame.player.GetTotalDestoryCount(), TestGame.Label("HomePanel/m_TotalDestoryCount"));
            Assert.Equal(errors, Log.errors.Count);
        }

        [Fact]
        public void BigStoneSplitPaysExpAndACountAndItsStarsPayGold()
        {
            TestGame.Start();
            Transform levelUpRoot = TestGame.World("LevelUpRoot");
            long gold = TestGame.player.GetGoldCount();
            int before = levelUpRoot.childCount;

            StoneControl.S.AddStone(2, new Vector3(0, 5, 0));
            levelUpRoot.GetChild(before).GetComponent<Stone>().ApplyDamage(3);

            // One destroyed stone gives one of the 40 points that fill the first level's bar, so
            // current experience reads 1/40.
            Assert.Equal(1 / 40.0, TestGame.player.GetCurrentExp(), 4);
            Assert.Equal("1", TestGame.player.GetTotalDestoryCount());
            Assert.Equal(before + 2, levelUpRoot.childCount);
            // Each of these two hits on the piece at index before pays 5 gold, the starting star
            // price, for 10 in all.
            levelUpRoot.GetChild(before).GetComponent<Stone>().ApplyDamage(3);
            levelUpRoot.GetChild(before).GetComponent<Stone>().ApplyDamage(3);
            Assert.Equal(gold + 2 * 5, TestGame.player.GetGoldCount());
        }

        [Fact]
        public void StarsFallThroughTheTeethOntoTheConveyor()
        {
            TestGame.Start();
            Transform stoneRoot = TestGame.World("StoneRoot");

            StoneControl.S.AddStar(new Vector3(0, 4, 0));
            Transform star = stoneRoot.GetChild(stoneRoot.childCount - 1);
            Player.Run(2);

            Assert.True(star.position.y < -2 && star.position.x < 0.5f);
        }

        [Fact]
        public void WhatPassesTheOutEdgeInTheAirGoesBackToItsPool()
        {
            TestGame.Start();
            Transform stoneRoot = TestGame.World("StoneRoot");

            // The star starts one unit past RightEdge and five up, in the air, and the velocity
            // carries it further out before a second of play.
            StoneControl.S.AddStar(TestGame.World("RightEdge").position + new Vector3(1, 5, 0));
            Transform star = stoneRoot.GetChild(stoneRoot.childCount - 1);
            star.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
            Player.Run(1);

            Assert.False(star.gameObject.activeInHierarchy);
        }
    }
}
