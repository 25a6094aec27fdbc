/*
 * A MonoBehaviour with a single private game-state flag and no behaviour of its own.
 */
using UnityEngine;  
using SydaTia.Game;

namespace SydaTia.Game
{
	public class GameplayRoot : MonoBehaviour {
		
		bool m_IsGame;
  
	}
}
