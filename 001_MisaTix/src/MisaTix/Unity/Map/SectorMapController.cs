/*
 * Drives the orthographic sector-map camera from touch gestures, pinch zoom, the mouse wheel and
 * player location changes. Touch, swipe and pinch handlers only record state (gesture flags, a
 * target position, drag momentum and a target zoom), and LateUpdate eases the camera toward those
 * targets each frame. Longer moves to a sector are handed to a SpringMapPosition component added
 * to the camera in OnEnable. Update pushes a recenter deadline forward while the user is
 * interacting, and once it passes, the camera returns to the player's current sector. NGUI cameras
 * are switched off during two-finger gestures and switched back on when the touch or pinch ends.
 */
using System;
using System.Collections;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity.Map
{
    public class SectorMapController : MonoBehaviour
    {
        public FallthroughNGUIEventHandler scrollWhelHandler;
        public Camera mapCamera;
        public SectorMap map;
        /// <summary>
        /// Seconds of real time, after the last interaction, before the camera returns to the
        /// player's sector.
        /// </summary>
        public float recenterDelay = 3f;
        /// <summary>
        /// Passed to SpringMapPosition.snapThresholdFactor, so it sets how close the spring must
        /// get before it snaps and stops.
        /// </summary>
        public float recenterSnapFactor = (1E-05f);
        public float scrollWheelFactor = 2f;
        public float springStrength = 10f;
        public float zoomSpeed = 10f;
        public float startingZoom = 3f;
        public float maxZoom = 50f;
        public float minZoom = (0.5f);
        public float dragSpeed = 10f;
        public float dragMomentum = 35f;
        public float dampenStrength = 9f;
        /// <summary>
        /// Real time at which Update recenters; set to float.MinValue after a recenter, which the
        /// "&gt; 0" check reads as nothing pending.
        /// </summary>
        private float _recenterTime;
        private bool _mapControlEventsEnabled = true;
        private SpringMapPosition _mapSpringPosition;
        private bool _cameraWasActive;
        /// <summary>
        /// Frame of the last wheel scroll, so code running in that same frame treats the scroll as
        /// an active interaction.
        /// </summary>
        private int _lastMouseWheelFrame;
        private bool _swipeEnding;
        private bool _swipeStarted;
        private Vector3 _dragMomentum;
        /// <summary>
        /// Camera position the drag is easing toward. Swipes add to it, and leftover momentum keeps
        /// adding to it after the finger lifts.
        /// </summary>
        private Vector3 _targetPosition;
        private Vector3 _lastTouchWorldPoint;
        private float _targetZoom;
        private bool _zoomStarted;
        private bool _coroutineStarted;

        public bool isCameraActive
        {
            get { return mapCamera.enabled; }
            set { mapCamera.enabled = value; }
        }

        public bool isZooming
        {
            get { return _zoomStarted; }
        }

        public int mapCamLodLevel
        {
            get
            {
                // Maps orthographic size to a level: above 25 up to 50 gives 1, above 50 gives 2,
                // otherwise 0. For example, a size of 30 gives 1.
                if (this.mapCamera.orthographicSize > 25f && this.mapCamera.orthographicSize <= 50f)
                {
                    return 1;
                }
                if (this.mapCamera.orthographicSize > 50f)
                {
                    return 2;
                }

                return 0;
            }
        }

        public bool mapControlEventsEnabled
        {
            get { return _mapControlEventsEnabled; }
            set
            {
                // Acts only on a real change. Disabling EasyTouch happens at once, while enabling
                // waits for the coroutine.
                if (value != _mapControlEventsEnabled)
                {
                    _mapControlEventsEnabled = value;
                    if (value)
                    {
                        StartCoroutine(EnableEasyTouchCoroutine()); //delay...this works...one frame doesn't seem to work
                    }
                    else
                    {
                        EasyTouch.SetEnabled(false);
                    }
                }
            }
        }

        public event EventHandler onScrollBegin;
        public event EventHandler onScrollEnd;

        #region NGUI_UI_Delegates
        /// <summary>
        /// Turns off the UICamera components on EasyTouch's NGUI cameras during a two-finger
        /// gesture. TouchUp, TouchUp2Fingers and PinchEnd turn them back on.
        /// </summary>
        private void DisableNGUIEvents()
        {
            Debug.Log("DisableNGUIEvents");
            for (int i = 0; i < EasyTouch.instance.nGUICameras.Count; i++)
            {
                UICamera cam = EasyTouch.instance.nGUICameras[i].GetComponent<UICamera>();
                if (cam)
                {
                    cam.enabled = false;
                }
            }
        }

        private void EnableNGUIEvents()
        {
            Debug.Log("EnableNGUIEvents");

            for (int i = 0; i < EasyTouch.instance.nGUICameras.Count; i++)
            {
                UICamera cam = EasyTouch.instance.nGUICameras[i].GetComponent<UICamera>();
                cam.GetComponent<Camera>().enabled = true;
                if (cam)
                {
                    cam.enabled = true;
                }
            }
        }
        #endregion
        public void SnapToSector(Library.Client.Sector s)
        {
            if (!_swipeStarted)
            {
                SnapToSector(s.X, s.Y);
            }
        }

        /// <summary>
        /// Moves the camera instantly, keeping its z so the map stays in view. Does nothing
        /// mid-swipe so the drag isn't yanked away.
        /// </summary>
        protected void SnapToSector(int sectorX, int sectorY)
        {
            if (_swipeStarted)
            {
                return;
            }

            Vector3 newCamPos = this.map.SectorCoordsToWorldCoords(sectorX, sectorY);
            this.mapCamera.transform.position = new Vector3(newCamPos.x, newCamPos.y, mapCamera.transform.position.z);
        }

        public void SnapToEarth()
        {
            this.SnapToSector(39, 39);
        }

        public void ScrollToEarth()
        {
            this.TranslateToSector(39, 39);
        }

        public void TranslateToSector(Library.Client.Sector s)
        {
            if(!_swipeStarted && !_swipeEnding && !_zoomStarted)
            {
                _mapSpringPosition.target = this.map.SectorCoordsToWorldCoords(s.X, s.Y);
                this._mapSpringPosition.enabled = true;
            }
        }

        public void TranslateToPlayerSector(bool cancelIfTouchActive)
        {
            _swipeStarted = false;
            _swipeEnding = false;
            _zoomStarted = false;
            SectorMap.Instance.riftSpace = TibProxy.gameState.MyLoc.Rift;
            this.TranslateToSector(TibProxy.gameState.MyLoc);
        }

        /// <summary>
        /// Shrinks the orthographic size by 10% per unit of sensitivity, clamped to minZoom. For
        /// example, size 10 with sensitivity 1 gives a target of 9. LateUpdate applies it
        /// gradually.
        /// </summary>
        public void ZoomIn(float sencitivity)
        {
            this._zoomStarted = true;
            this._targetZoom = this.mapCamera.orthographicSize - this.mapCamera.orthographicSize * (0.1f) * sencitivity;
            if (this._targetZoom < this.minZoom)
            {
                this._targetZoom = this.minZoom;
            }
        }

        /// <summary>
        /// Stops zooming where the camera currently is, so LateUpdate has nothing left to chase.
        /// </summary>
        public void ZoomEnd()
        {
            this._zoomStarted = false;
            _targetZoom = this.mapCamera.orthographicSize;
        }

        public void ZoomOut(float sencitivity)
        {
            this._zoomStarted = true;
            // For example, size 10 with sensitivity 2 gives a target of 12, clamped to maxZoom.
            this._targetZoom = this.mapCamera.orthographicSize + this.mapCamera.orthographicSize * (0.1f) * sencitivity;
            if (this._targetZoom > this.maxZoom)
            {
                this._targetZoom = this.maxZoom;
            }
        }

        /// <summary>
        /// Animated move through the spring component. It is skipped while any swipe, coast or zoom
        /// is active so it does not fight the user's gesture.
        /// </summary>
        protected void TranslateToSector(int sectorX, int sectorY)
        {
            if (!_swipeStarted && !_swipeEnding && !_zoomStarted)
            {
                _mapSpringPosition.target = this.map.SectorCoordsToWorldCoords(sectorX, sectorY);
                this._mapSpringPosition.enabled = true;
            }
        }

        /// <summary>
        /// The wheel changes size directly, not through _targetZoom, and cancels any spring move. A
        /// positive delta zooms in: with delta 1 and scrollWheelFactor 2, size 10 becomes 8,
        /// clamped to the zoom range.
        /// </summary>
        private void FallthroughNGUIEventHandler_onMouseScrollDelegate(object sender, MouseScrollWheelEventArgs e)
        {
            this._mapSpringPosition.enabled = false;
            this._lastMouseWheelFrame = Time.frameCount;

            float scrollDelta = e.delta*this.scrollWheelFactor;
            if (scrollDelta > 0 || scrollDelta < 0)
            {
                this.mapCamera.orthographicSize = Mathf.Clamp(this.mapCamera.orthographicSize - scrollDelta, minZoom, maxZoom);
            }
        }

        private void TibProxy_onLocationChangedEvent(object sender, Library.Client.Events.LocationChangedEventArgs e)
        {
            // Ignores location updates while the map is hidden, a recenter delay is pending, a
            // finger is down or a swipe is running.
            if (this.mapCamera == null || !this.mapCamera.enabled || this._recenterTime > RealTime.time || EasyTouch.GetTouchCount() > 0 || this._swipeStarted)
            {
                return;
            }

            // Also ignores them while momentum is coasting, a zoom is running or the wheel moved
            // this frame.
            if (_swipeEnding || this._zoomStarted || this._lastMouseWheelFrame == Time.frameCount)
            {
                return;
            }
            SectorMap.Instance.riftSpace = TibProxy.gameState.MyLoc.Rift;
            this.TranslateToSector(TibProxy.gameState.MyLoc);
        }

        private void RegisterTouchHandlers()
        {
            // Each handler is removed before it is added, so calling this again (OnEnable also
            // runs it) never subscribes twice.
            EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler(EasyTouch_On_TouchStart);
            EasyTouch.On_TouchStart += new EasyTouch.TouchStartHandler(EasyTouch_On_TouchStart);

            EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(EasyTouch_On_TouchUp);
            EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(EasyTouch_On_TouchUp);

            EasyTouch.On_SwipeStart -= new EasyTouch.SwipeStartHandler(EasyTouch_On_SwipeStart);
            EasyTouch.On_SwipeStart += new EasyTouch.SwipeStartHandler(EasyTouch_On_SwipeStart);

            EasyTouch.On_Swipe -= new EasyTouch.SwipeHandler(EasyTouch_On_Swipe);
            EasyTouch.On_Swipe += new EasyTouch.SwipeHandler(EasyTouch_On_Swipe);

            EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(EasyTouch_On_SwipeEnd);
            EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(EasyTouch_On_SwipeEnd);

            EasyTouch.On_SimpleTap -= new EasyTouch.SimpleTapHandler(EasyTouch_On_SimpleTap);
            EasyTouch.On_SimpleTap += new EasyTouch.SimpleTapHandler(EasyTouch_On_SimpleTap);

            EasyTouch.On_TouchStart2Fingers -= new EasyTouch.TouchStart2FingersHandler(EasyTouch_On_TouchStart2Fingers);
            EasyTouch.On_TouchStart2Fingers += new EasyTouch.TouchStart2FingersHandler(EasyTouch_On_TouchStart2Fingers);

            EasyTouch.On_TouchUp2Fingers -= new EasyTouch.TouchUp2FingersHandler(EasyTouch_On_TouchUp2Fingers);
            EasyTouch.On_TouchUp2Fingers += new EasyTouch.TouchUp2FingersHandler(EasyTouch_On_TouchUp2Fingers);

            EasyTouch.On_PinchIn -= new EasyTouch.PinchInHandler(EasyTouch_On_PinchIn);
            EasyTouch.On_PinchIn += new EasyTouch.PinchInHandler(EasyTouch_On_PinchIn);

            EasyTouch.On_PinchOut -= new EasyTouch.PinchOutHandler(EasyTouch_On_PinchOut);
            EasyTouch.On_PinchOut += new EasyTouch.PinchOutHandler(EasyTouch_On_PinchOut);

            EasyTouch.On_PinchEnd -= new EasyTouch.PinchEndHandler(EasyTouch_On_PinchEnd);
            EasyTouch.On_PinchEnd += new EasyTouch.PinchEndHandler(EasyTouch_On_PinchEnd);

            FallthroughNGUIEventHandler.onMouseScrollEventHandler = new EventHandler<MouseScrollWheelEventArgs>(FallthroughNGUIEventHandler_onMouseScrollDelegate);

        }

        private void UnregisterTouchHandlers()
        {
            EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler(EasyTouch_On_TouchStart);
            EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(EasyTouch_On_TouchUp);
            EasyTouch.On_SwipeStart -= new EasyTouch.SwipeStartHandler(EasyTouch_On_SwipeStart);
            EasyTouch.On_Swipe -= new EasyTouch.SwipeHandler(EasyTouch_On_Swipe);
            EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(EasyTouch_On_SwipeEnd);
            EasyTouch.On_SimpleTap -= new EasyTouch.SimpleTapHandler(EasyTouch_On_SimpleTap);
            EasyTouch.On_TouchStart2Fingers -= new EasyTouch.TouchStart2FingersHandler(EasyTouch_On_TouchStart2Fingers);
            EasyTouch.On_PinchIn -= new EasyTouch.PinchInHandler(EasyTouch_On_PinchIn);
            EasyTouch.On_PinchOut -= new EasyTouch.PinchOutHandler(EasyTouch_On_PinchOut);
            EasyTouch.On_PinchEnd -= new EasyTouch.PinchEndHandler(EasyTouch_On_PinchEnd);

            FallthroughNGUIEventHandler.onMouseScrollEventHandler = null;
        }

        private void EasyTouch_On_TouchStart(Gesture gesture)
        {
            Debug.Log("SectorMapController - TouchStart: " + gesture.fingerIndex);
            // Only the first finger signals a scroll start, so a second finger landing does not
            // raise it again.
            if (gesture.fingerIndex == 0)
            {
                if (this.onScrollBegin != null)
                {
                    this.onScrollBegin(this, new EventArgs());
                }
            }
        }

        private void EasyTouch_On_TouchUp(Gesture gesture)
        {
            Debug.Log("SectorMapController - TouchUp");
            // Restores NGUI input and raises onScrollEnd only when at most one touch remains,
            // meaning the last finger lifted.
            if (gesture.touchCount <= 1)
            {
                this.EnableNGUIEvents();
                if (this.onScrollEnd != null)
                {
                    this.onScrollEnd(this, new EventArgs());
                }
            }
        }

        private void EasyTouch_On_TouchUp2Fingers(Gesture gesture)
        {
            Debug.Log("SectorMapController - TouchUp2Fingers");
            this.EnableNGUIEvents();
        }

        private void EasyTouch_On_SwipeStart(Gesture gesture)
        {
            if (gesture.fingerIndex == 0 && gesture.touchCount <= 1)
            {
                _swipeStarted = true;
                _swipeEnding = false;
                _dragMomentum = Vector3.zero;
                _targetPosition = this.mapCamera.transform.position;

                // Scales the screen point by the ratio of map-camera size to main-camera size
                // before converting through Camera.main. This keeps drag distances proportional to
                // the map's zoom.
                float ratio = (this.mapCamera.orthographicSize/Camera.main.orthographicSize);
                Vector3 screenPoint = new Vector3(gesture.position.x*ratio, gesture.position.y*ratio, 0);
                _lastTouchWorldPoint = Camera.main.ScreenToWorldPoint(screenPoint);
            }
        }

        private void EasyTouch_On_Swipe(Gesture gesture)
        {
            if (gesture.fingerIndex == 0 && gesture.touchCount <= 1 && _swipeStarted)
            {
                float ratio = (this.mapCamera.orthographicSize/Camera.main.orthographicSize);
                Vector3 screenPoint = new Vector3(gesture.position.x*ratio, gesture.position.y*ratio, 0);
                Vector3 worldPoint = Camera.main.ScreenToWorldPoint(screenPoint);
                // Last minus current, so the camera moves opposite to the finger and the map
                // appears to follow it.
                Vector3 diff = _lastTouchWorldPoint - worldPoint;
                _lastTouchWorldPoint = worldPoint;

                _targetPosition = _targetPosition + diff;
                // With the default dragMomentum of 35, this adds 0.67 × 0.35 × diff. A diff of
                // (1,0,0) raises momentum by 0.2345 in x.
                _dragMomentum = Vector3.Lerp(_dragMomentum, _dragMomentum + diff * (0.01f * dragMomentum), 0.67f);
            }

        }

        private void EasyTouch_On_SwipeEnd(Gesture gesture)
        {
            if (gesture.fingerIndex == 0 && gesture.touchCount <= 1 && _swipeStarted)
            {
                _swipeStarted = false;
                // Hands over to LateUpdate's coasting phase, which spends the accumulated
                // momentum.
                _swipeEnding = true;
            }
        }

        private void EasyTouch_On_SimpleTap(Gesture gesture)
        {
            //Handle courses
            try
            {
                if (TibProxy.gameState != null && TibProxy.gameState.Course != null)
                {
                    // Taps set the course only when a course object exists. The tap goes through
                    // mapCamera to a world point, then to sector coordinates, and each coordinate
                    // is passed one higher than the map returned.
                    Vector3 vector = this.mapCamera.ScreenToWorldPoint(gesture.position);
                    int sectorX;
                    int sectorY;
                    this.map.WorldCoordsToSectorCoords(vector, out sectorX, out sectorY);
                    TibProxy.gameState.Course.Set(sectorX + 1, sectorY + 1);
                }
            }
            catch (Exception Ex)
            {
                // Any failure is logged and swallowed, so a bad tap never breaks touch handling.
                Debug.Log("EasyTouch_On_SimpleTap Exception: " + Ex.Message + "\n" + Ex.StackTrace);
            }
        }

        private void EasyTouch_On_TouchStart2Fingers(Gesture gesture)
        {
            //if this was a touch on a UI element then don't go any further
            if (UICamera.currentTouch != null && UICamera.currentTouch.pressed != null)
            {
                return;
            }

            Debug.Log("SectorMapController - TouchStart2Fingers");
            _targetPosition = this.mapCamera.transform.position; //stop any residual panning
            _swipeStarted = false;
            _swipeEnding = false;
            _dragMomentum = Vector3.zero;
            // Seeds the pinch target from the current size, so pinch deltas accumulate from where
            // the camera is now.
            _targetZoom = this.mapCamera.orthographicSize;

            DisableNGUIEvents();
        }

        private void EasyTouch_On_PinchIn(Gesture gesture)
        {
            this._zoomStarted = true;
            // Pinching in grows the orthographic size, which zooms out, in proportion to the
            // current size. For example, size 10 and deltaPinch 5 add 0.5.
            this._targetZoom += (gesture.deltaPinch * this.mapCamera.orthographicSize * 0.01f);
            if (this._targetZoom > this.maxZoom)
            {
                this._targetZoom = this.maxZoom;
            }
        }

        private void EasyTouch_On_PinchOut(Gesture gesture)
        {
            this._zoomStarted = true;
            this._targetZoom -= (gesture.deltaPinch * this.mapCamera.orthographicSize * 0.01f);
            if (this._targetZoom < this.minZoom)
            {
                this._targetZoom = this.minZoom;
            }
        }

        private void EasyTouch_On_PinchEnd(Gesture gesture)
        {
            this.EnableNGUIEvents();

            this._zoomStarted = false;
            // Freezes the zoom at the current size so LateUpdate stops interpolating.
            this._targetZoom = this.mapCamera.orthographicSize;
        }

        private void OnEnable()
        {
            TibProxy.Instance.onLocationChangedEvent -= new EventHandler<Library.Client.Events.LocationChangedEventArgs>(TibProxy_onLocationChangedEvent);
            TibProxy.Instance.onLocationChangedEvent += new EventHandler<Library.Client.Events.LocationChangedEventArgs>(TibProxy_onLocationChangedEvent);
            // Every enable resets the zoom to startingZoom.
            this.mapCamera.orthographicSize = this.startingZoom;

            //setup spring target
            if (_mapSpringPosition == null)
            {
                // The spring is added once and reused on later enables; it lives on the camera's
                // GameObject.
                this._mapSpringPosition = this.mapCamera.gameObject.AddComponent<SpringMapPosition>();
            }

            _mapSpringPosition.strength = springStrength;
            _mapSpringPosition.enabled = false;
            _mapSpringPosition.worldSpace = true;
            // Uses real time so recentering still animates when the time scale is zero.
            _mapSpringPosition.ignoreTimeScale = true;
            _mapSpringPosition.snapThresholdFactor = recenterSnapFactor;
            FallthroughNGUIEventHandler.onMouseScrollEventHandler = new EventHandler<MouseScrollWheelEventArgs>(FallthroughNGUIEventHandler_onMouseScrollDelegate);
            RegisterTouchHandlers();
        }

        private void OnDisable()
        {
            TibProxy.Instance.onLocationChangedEvent -= new EventHandler<Library.Client.Events.LocationChangedEventArgs>(TibProxy_onLocationChangedEvent);
            // Also turns off keyboard map control when the singleton exists.
            if (null != KeyboardMapController.Instance)
            {
                KeyboardMapController.Instance.isEnabled = false;
            }

            this._mapSpringPosition.enabled = false;
            FallthroughNGUIEventHandler.onMouseScrollEventHandler = null;
            UnregisterTouchHandlers();
            
        }

        private void Update()
        {
            if (!this.isCameraActive)
            {
                _cameraWasActive = false;
                return;
            }

            if (!_cameraWasActive)
            {
                _cameraWasActive = true;
            }

            // While a finger is down and a gesture is active, or the wheel moved this frame, any
            // spring move is cancelled and the recenter deadline is pushed out by recenterDelay.
            if (EasyTouch.GetTouchCount() > 0 && (_swipeStarted || _swipeEnding || _zoomStarted || _lastMouseWheelFrame == Time.frameCount))
            {
                if (this._mapSpringPosition.enabled)
                {
                    this._mapSpringPosition.enabled = false;
                }
                _recenterTime = RealTime.time + recenterDelay;
            }
            else if (_recenterTime > 0 && RealTime.time >= _recenterTime)
            {
                // If the map shows a different rift than the player's, the view is toggled before
                // recentering. Flags are cleared first so TranslateToSector's guard lets the move
                // through.
                if (SectorMap.Instance.riftSpace != TibProxy.gameState.MyLoc.Rift)
                {
                    SectorMap.Instance.ToggleUniverseView();
                }

                _dragMomentum = Vector3.zero;
                _swipeEnding = false;
                _swipeStarted = false;
                _zoomStarted = false;
                this.TranslateToSector(TibProxy.gameState.MyLoc);
                _recenterTime = float.MinValue;
            }

            // While the rift differs and no recenter is pending in the future, a new one is
            // scheduled recenterDelay from now.
            if (SectorMap.Instance.riftSpace != TibProxy.gameState.MyLoc.Rift && _recenterTime <= RealTime.time)
            {
                _recenterTime = RealTime.time + recenterDelay;
            }
        }

        private void LateUpdate()
        {
            float delta = RealTime.deltaTime;

            // Zoom takes priority over panning. It springs toward _targetZoom and snaps once
            // within 0.01, which ends the zoom.
            if (_zoomStarted)
            {
                this.mapCamera.orthographicSize = NGUIMath.SpringLerp(this.mapCamera.orthographicSize, this._targetZoom, this.zoomSpeed, delta);
                if (Mathf.Abs(this.mapCamera.orthographicSize - this._targetZoom) <= (0.01f))
                {
                    this.mapCamera.orthographicSize = this._targetZoom;
                    this._zoomStarted = false;
                }
            }
            else
            {

                if (_swipeStarted)
                {
                    // While dragging, the camera springs toward the finger-driven target. Momentum
                    // is damped at twice the coasting strength, so only recent motion survives to
                    // the release.
                    this.mapCamera.transform.position = NGUIMath.SpringLerp(this.mapCamera.transform.position, _targetPosition, dragSpeed, delta);
                    NGUIMath.SpringDampen(ref _dragMomentum, dampenStrength * 2f, delta);
                }
                else
                {
                    if (_swipeEnding)
                    {
                        if (_dragMomentum.magnitude > 0.001f)
                        {
                            // SpringDampen shrinks the momentum and returns a step that advances
                            // the target, so the map glides to a stop. Below a magnitude of 0.001
                            // the coast ends.
                            Vector3 vector3 = NGUIMath.SpringDampen(ref _dragMomentum, dampenStrength, delta);
                            _targetPosition = _targetPosition + vector3;
                            mapCamera.transform.position = NGUIMath.SpringLerp(mapCamera.transform.position, _targetPosition, dragSpeed, delta);
                        }
                        else
                        {
                            _dragMomentum = Vector3.zero;
                            _swipeEnding = false;
                        }
                    }
                }
            }
        }

        private IEnumerator EnableEasyTouchCoroutine()
        {
            // The guard keeps several toggles within one frame from starting overlapping waits.
            if (!_coroutineStarted)
            {
                _coroutineStarted = true;
                yield return new WaitForEndOfFrame();
                // Checks the flag again after the wait, so a disable made during that frame wins.
                if (_mapControlEventsEnabled)
                {
                    EasyTouch.SetEnabled(true);
                }
                _coroutineStarted = false;
            }
        }
    }
}
