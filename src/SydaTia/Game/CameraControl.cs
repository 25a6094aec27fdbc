/*
 * Fits and moves the gameplay orthographic camera. Awake measures two marker spans and subscribes
 * to the gear-count event and to EasyTouch swipe and pinch gestures. Each gear-count event calls
 * AdjustCameraSize, which sizes the camera so its visible width equals the span between the
 * left-bottom and right-top markers. It stores that size as the zoom-out limit and the resulting
 * position as the base, then broadcasts the ratio of that limit to the initial size. Pinches zoom
 * between the initial size and that limit, and swipes pan horizontally only while the camera is
 * zoomed in, refusing moves that would show past either side marker.
 */
using Qarth;
using DG.Tweening;
using UnityEngine;
using HedgehogTeam.EasyTouch;

namespace SydaTia.Game
{
    public class CameraControl : TMonoSingleton<CameraControl>
    {
        [SerializeField] private Camera m_GameplayCamera;
        [SerializeField] private Transform m_LeftBottom;
        [SerializeField] private Transform m_RightTop;
        [SerializeField] private Transform m_Bottom;
        [SerializeField] private Transform m_TopEdge;
        [SerializeField] private Transform m_RightTopPos;
        [SerializeField] private Transform m_LeftBottomPos;

        /// <summary>
        /// Fraction of the fitted orthographic size that lifts the camera centre above the bottom
        /// marker in AdjustCameraSize.
        /// </summary>
        [SerializeField]private float m_YPrecent = 0.3f;
        [SerializeField]private float m_AnimDuration = 0.5f;

        /// <summary>
        /// Reference size: the lower bound for pinch zoom and the divisor of the rate broadcast to
        /// gear layout.
        /// </summary>
        private const float m_InitCameraOrthographicSize = 7.060151f;
        private const float m_MaxCameraOrthographicSize = 13.81908f;
        /// <summary>
        /// Set by AdjustCameraSize to the size that fits the marker width. It is the upper bound
        /// for pinch zoom, and swipes are ignored at or above it.
        /// </summary>
        private float m_MaxiumCameraOrthographicSize;
        private float m_Rate;
        /// <summary>
        /// Camera centre computed by AdjustCameraSize. Pinching out to the limit snaps the camera
        /// back here.
        /// </summary>
        private Vector3 m_BaseCameraPosition;

        private float m_SpaceX;
        private float m_SpaceY;

        private float m_AspectRatio;
        private float m_RightEdgeX;
        private float m_TopEdgeY;
        private float m_BottomEdgeY;

        protected void Awake()
        {
            // Horizontal and vertical distance between the two position markers, measured once at
            // startup.
            m_SpaceX = m_RightTopPos.position.x - m_LeftBottomPos.position.x;
            m_SpaceY = m_RightTopPos.position.y - m_LeftBottomPos.position.y;

            // The camera refits with animation on every gear-count event, including the one
            // GearControl sends at simulation start.
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnGearCountUpdate, OnGearCountUpdate);

            EasyTouch.On_Swipe += EasyTouch_On_Swipe;
            EasyTouch.On_PinchIn += EasyTouch_On_PinchIn;
            EasyTouch.On_PinchOut += EasyTouch_On_PinchOut;
        }

        protected void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnGearCountUpdate, OnGearCountUpdate);

            EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
            EasyTouch.On_PinchIn -= EasyTouch_On_PinchIn;
            EasyTouch.On_PinchOut -= EasyTouch_On_PinchOut;
        }

        private void EasyTouch_On_PinchOut(Gesture gesture)
        {
            // Zoom step scales with frame time. Example: deltaTime 0.02 and deltaPinch 10 give a
            // step of 0.1.
            float zoom = Time.deltaTime * gesture.deltaPinch * 0.5f;
            // The bound is checked before the step, so the size can end up one step past the
            // initial size.
            if (cameraOrthographicSize <= m_InitCameraOrthographicSize)
            {
                return;
            }
            cameraOrthographicSize -= zoom;
        }

        private void EasyTouch_On_PinchIn(Gesture gesture)
        {
            float zoom = Time.deltaTime * gesture.deltaPinch * 0.5f;
            // At or beyond full zoom-out the camera is returned to its base position instead of
            // growing further.
            if (cameraOrthographicSize >= m_MaxiumCameraOrthographicSize)
            {
                m_GameplayCamera.transform.localPosition = m_BaseCameraPosition;
                return;
            }
            cameraOrthographicSize += zoom;
        }

        private void EasyTouch_On_Swipe(Gesture gesture)
        {
            // Panning only applies while zoomed in, because at the limit the whole marker width is
            // already visible.
            if (cameraOrthographicSize >= m_MaxiumCameraOrthographicSize)
            {
                return;
            }
            Vector3 cameraPos = m_GameplayCamera.transform.position;
            
            // Only the horizontal swipe component moves the camera, at 0.02 world units per swipe
            // unit.
            cameraPos += new Vector3(gesture.swipeVector.x * 0.02f, 0);
            float cr = cameraOrthographicSize / m_InitCameraOrthographicSize;
            float spx = (cr - 1) * m_SpaceX / 2;
            float spy = (cr - 1) * m_SpaceY / 2;

            float rightEdgeV = cameraOrthographicSize / (m_AspectRatio * 2);

            // The whole move is dropped if either side of the view would cross its marker, so the
            // camera stops at the edge rather than being clamped to it.
            if (CheckIsOutLeftEdge(cameraPos))
            {
                return;
            }

            if (CheckIsOutRightEdge(cameraPos))
            {
                return;
            }

            cameraPos.z = -100;
            m_GameplayCamera.transform.localPosition = cameraPos;
        }

        private void AdjustCameraArea()
        {
            float cr = cameraOrthographicSize / m_InitCameraOrthographicSize;
            float spx = (cr - 1) * m_SpaceX / 2;
            float spy = (cr - 1) * m_SpaceY / 2;
            Vector3 p = m_GameplayCamera.transform.position;
           
            if (Mathf.Abs(p.x - m_BaseCameraPosition.x) >= spx)
            {
                if (p.x - m_BaseCameraPosition.x > 0)
                {
                    p = new Vector3(m_BaseCameraPosition.x + spx, p.y);
                }
                else
                {
                    p = new Vector3(m_BaseCameraPosition.x - spx, p.y);
                }
            }

            if (Mathf.Abs(p.y - m_BaseCameraPosition.y) >= spy)
            {
                if (p.y - m_BaseCameraPosition.y > 0)
                {
                    p = new Vector3(m_BaseCameraPosition.x, p.y + spy);
                }
                else
                {
                    p = new Vector3(m_BaseCameraPosition.x, p.y - spy);
                }
            }
        }

        protected void OnGearCountUpdate(int key, params object[] args)
        {
            AdjustCameraSize(true);
        }

        /// <summary>
        /// Exposes the camera's orthographic size as a property so DOTween can tween it through a
        /// getter and a setter.
        /// </summary>
        public float cameraOrthographicSize
        {
            get
            {
                return m_GameplayCamera.orthographicSize;
            }

            set
            {
                m_GameplayCamera.orthographicSize = value;
            }
        }

        protected void AdjustCameraSize(bool anim)
        {
            // Keeps the camera's own depth in the stored base, so the reset below and the target
            // leave the camera in front of the scene.
            m_BaseCameraPosition = new Vector3(m_BaseCameraPosition.x, m_BaseCameraPosition.y, m_GameplayCamera.transform.localPosition.z);
            m_GameplayCamera.transform.localPosition = m_BaseCameraPosition;

            // Screen aspect as width over height. Example: 1080x1920 gives 0.5625.
            m_AspectRatio = Screen.width * 1.0f / Screen.height;
            Vector3 lb = m_LeftBottom.position;
            Vector3 rt = m_RightTop.position;
            float width = rt.x - lb.x;
            float height = rt.y - lb.y;

            Vector3 cameraPosition = m_GameplayCamera.transform.position;

            // Orthographic size is half the visible height, and the visible width is twice the
            // size times the aspect. This size therefore makes the view exactly as wide as the
            // markers. Example: a width of 10 at aspect 0.5625 gives 8.89.
            float orthoSizeByAspect = width / (m_AspectRatio * 2);

            // Example: with m_YPrecent 0.3 and a size of 8.89, the centre sits 2.67 units above
            // the bottom marker.
            float bottomY = m_Bottom.position.y + m_YPrecent * orthoSizeByAspect;

            //Top坐标
            Vector3 top = m_TopEdge.position;
            // The top-edge object is placed 5 units above the top of the fitted view, which lies
            // at the centre plus the size.
            top.y = bottomY + orthoSizeByAspect + 5;
            m_TopEdge.position = top;

            // Centred horizontally between the markers, keeping the camera's current depth.
            Vector3 toPosition = new Vector3(lb.x + width * 0.5f, bottomY, cameraPosition.z);
            m_BaseCameraPosition = toPosition;
            m_MaxiumCameraOrthographicSize = orthoSizeByAspect;

            if (anim)
            {
                // Position and size are tweened separately over the same duration, starting from
                // the base position reset above.
                m_GameplayCamera.transform.DOMove(toPosition, m_AnimDuration);

                DOTween.To(() => cameraOrthographicSize, x => cameraOrthographicSize = x, orthoSizeByAspect, m_AnimDuration);
            }
            else
            {
                m_GameplayCamera.orthographicSize = orthoSizeByAspect;
                m_GameplayCamera.transform.localPosition = toPosition;
            }

            // These bounds read the new base and limit, so they must be computed after both are
            // assigned.
            OnMaxOrthographicSizeChange();

            AdjustGearRootPosition();
        }

        private void AdjustGearRootPosition()
        {
            // GearControl.AdjustGearRoot receives this rate as param[0] and scales the gear root
            // height by it.
            m_Rate = m_MaxiumCameraOrthographicSize / m_InitCameraOrthographicSize;
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnCameraSizeUpdate, m_Rate);
        }

        private void OnMaxOrthographicSizeChange()
        {
            // Horizontal reach is size times aspect, which is half the visible width. The vertical
            // bounds are placed at half the maximum size above and below the base.
            float horizontalOffset = m_MaxiumCameraOrthographicSize * m_GameplayCamera.aspect;
            m_RightEdgeX = m_BaseCameraPosition.x + horizontalOffset;
            m_BottomEdgeY = m_BaseCameraPosition.y - m_MaxiumCameraOrthographicSize / 2;
            m_TopEdgeY = m_BaseCameraPosition.y + m_MaxiumCameraOrthographicSize / 2;
        }

        private bool CheckIsOutTopEdge(Vector3 position)
        {
            float v = cameraOrthographicSize / (m_AspectRatio * 2);

            // True when the position's y plus half the current size passes the stored top bound.
            if (position.y + cameraOrthographicSize / 2 > m_TopEdgeY)
            {
                return true;
            }

            return false;
        }

        private bool CheckIsOutBottomEdge(Vector3 position)
        {
            float v = cameraOrthographicSize / (m_AspectRatio * 2);

            if (position.y - cameraOrthographicSize / 2 < m_BottomEdgeY)
            {
                return true;
            }

            return false;
        }

        private bool CheckIsOutRightEdge(Vector3 position)
        {
            float horizontalOffset = cameraOrthographicSize * m_GameplayCamera.aspect;

            // Half the visible width is the current size times the camera aspect. The check is
            // true when the view's right side passes the right-top marker.
            if (position.x + horizontalOffset > m_RightTop.position.x)
            {
                return true;
            }

            return false;
        }

        private bool CheckIsOutLeftEdge(Vector3 position)
        {
            float horizontalOffset = cameraOrthographicSize * m_GameplayCamera.aspect;

            // Mirrors the right check: true when the view's left side passes the left-bottom
            // marker.
            if (position.x - horizontalOffset < m_LeftBottom.position.x)
            {
                return true;
            }

            return false;
        }

        void pm(float x)
        {
            cameraOrthographicSize = x;
        }
    }
}
