/*
 * Drives one hero on the map. While it is the controlled hero, the first touch steers it over the
 * ground through its CharacterController, with speed read from an acceleration curve and the mesh
 * turned toward the travel direction; otherwise MoveTo glides it straight to a point and raises
 * TargetReached. Update does all the per-frame work and reads state set elsewhere: IsControlled,
 * IsCurrentlyAnimated, the DelayRunning flag and the glide fields written by MoveTo. The home
 * animation, interactive-zone actions, a carried object and a shadow projector also hang off this
 * object; the from-home animation clears IsCurrentlyAnimated through handlers that
 * PlayAtHomeAnimatoin hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Animation;
using DRARITEC.Audio;
using DRARITEC.UI;
using DRARITEC.UserInput;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears
{
  public class PlayerControl : SceneObject
  {
    /// <summary>
    /// Raised once per home entry when the "changeChar_fromHome" state exits, after
    /// IsCurrentlyAnimated has been cleared.
    /// </summary>
    public event Action ExtitFromHomeAnimationComplete;
    /// <summary>
    /// Raised once per home entry at that state's event frame.
    /// </summary>
    public event Action ExtitFromHomeAnimationFrameReached;
    /// <summary>
    /// Raised by Update when a MoveTo glide arrives, before the speed is zeroed; it passes this
    /// hero so one handler can serve several.
    /// </summary>
    public event Action<PlayerControl> TargetReached;
    /// <summary>
    /// Raised on each Update frame that has a touch and no AerostatEvent running, even when Update
    /// then returns early for DelayRunning or a parent.
    /// </summary>
    public event Action Touched;

    /// <summary>
    /// World units from _becameControlledPoint past which Update resets the tiles' static hero
    /// transforms; compared squared, so 10 means 100.
    /// </summary>
    private const float MovementDistanceThreshold = 10f;

    [SerializeField]
    private Vector3 _idleLookDirection = Vector3.back;
    /// <summary>
    /// Below this speed Update turns the hero toward _idleLookDirection.
    /// </summary>
    [SerializeField]
    private float _speedThresholdToStartLookingAtUs = 0.01f;
    [SerializeField]
    private float _targetReachedTheshold = 0.1f;

    /// <summary>
    /// The facing applied to the mesh, blended each frame from _fromTargetDirection toward
    /// _targetDirection.
    /// </summary>
    private Vector3 _currentDirection = Vector3.back;
    /// <summary>
    /// Seconds for a full turn; with 0.03 and frames of about 0.0167 s the blend is at 0.56 after
    /// one frame and complete after the second.
    /// </summary>
    [SerializeField]
    private float _rotationTime = 0.03f;
    private bool _isControlled;

    /// <summary>
    /// Zones whose stay actions were started and not yet exited.
    /// </summary>
    private List<InteractiveZone> _occupiedInteractiveZones = new List<InteractiveZone>();
    /// <summary>
    /// Screen distance in pixels between touch and hero below which a touch gives no move
    /// direction.
    /// </summary>
    [SerializeField]
    private float _movementThreshold = 3f;
    
    private CharacterController _controller;
    
    private Vector3 _prevPosition;
    private Vector3 _targetPosition;
    /// <summary>
    /// Position on the curve's time axis: it grows by frame time while a touch is held, shrinks
    /// without one, and stays between the first and last key times.
    /// </summary>
    private float _accelerationProgress;
    /// <summary>
    /// Per-unit-speed step passed to CharacterController.Move; it keeps its value after the touch
    /// ends, so the hero coasts along it while decelerating.
    /// </summary>
    private Vector3 _moveDirection;
    
    [SerializeField]
    private GameObject _shadowProjectorPrefab;
    [SerializeField]
    private GameObject _shadowTarget;
    private GameObject _takenObject;
    [SerializeField]
    private GameObject _mesh;
    /// <summary>
    /// Maps _accelerationProgress to speed; it needs at least one key, since its first and last
    /// keys are indexed directly, and the last key's value is also the MoveTo glide speed.
    /// </summary>
    [SerializeField]
    private AnimationCurve accelerationCurve;
    [SerializeField]
    private GameObject _handSlot;
    /// <summary>
    /// Unparented copy of _shadowProjectorPrefab, moved to _shadowTarget by Update and shown or
    /// hidden with this component's enable state.
    /// </summary>
    private GameObject _shadowProjectorInstance;
    private Vector3 _targetDirection;
    /// <summary>
    /// Divided by _rotationTime this gives the turn blend factor.
    /// </summary>
    private float _timeSinceTargetDirectionChanged;
    /// <summary>
    /// The facing at the moment TargetDirection last changed; the start of the turn blend.
    /// </summary>
    private Vector3 _fromTargetDirection;
    private bool _isCurrentlyAnimated;
    
    [Dependency]
    public UIController UiController { get; set; }
    [Dependency]
    public IInputController InputController { get; set; }

    public Animator Animator { get; private set; }
    public bool IsInInteractiveZone { get; private set; }
    public HeroTypes HeroType;
    private float _currentSpeed;
    /// <summary>
    /// Where the hero last became controlled; null while uncontrolled or once the tile reset has
    /// fired.
    /// </summary>
    private Vector3? _becameControlledPoint;

    [Dependency]
    public Camera Camera { private get; set; }
    /// <summary>
    /// Looked up under _mesh on every read.
    /// </summary>
    public BaseAnimationController BaseAnimationController
    {
      get
      {
        return _mesh.GetComponentInChildren<BaseAnimationController>();
      }
    }

    private Vector3 TargetDirection
    {
      get
      {
        return _targetDirection;
      }

      set
      {
        // Update sets the direction every frame; an equal value leaves the running turn alone,
        // while a new one restarts the blend from the current facing.
        if (_targetDirection == value)
        {
          return;
        }
        _targetDirection = value;
        _timeSinceTargetDirectionChanged = 0f;
        _fromTargetDirection = _currentDirection;
      }
    }

    public AnimationEvent CurrentAnimationEvent { get; set; }

    /// <summary>
    /// Setting it also shows the map's attraction pointer only while no animation runs; Update
    /// re-applies this every frame.
    /// </summary>
    public bool IsCurrentlyAnimated
    {
      get
      {
        return _isCurrentlyAnimated;
      }

      set
      {
        _isCurrentlyAnimated = value;
        EndlessLandscape.Instance.AttractionPointer.gameObject.SetActive(!_isCurrentlyAnimated);
      }
    }

    public float CurrentSpeed
    {
      get
      {
        return _currentSpeed;
      }
    }

    public Vector3 CurrentDirection
    {
      get
      {
        return _currentDirection;
      }
    }

    public CharacterController CharacterController
    {
      get
      {
        return _controller;
      }
    }

    /// <summary>
    /// An Animator already assigned is kept, otherwise the first one among the children is taken;
    /// the CharacterController must sit on this object.
    /// </summary>
    public override void Awake()
    {
      base.Awake();

      if (Animator == null)
      {
        Animator = GetComponentInChildren<Animator>();
      }

      _controller = GetComponent<CharacterController>();
    }

    public void Start()
    {
      // Created once and not parented, so Update places it each frame.
      if (_shadowProjectorPrefab != null && _shadowProjectorInstance == null)
      {
        _shadowProjectorInstance = GameObject.Instantiate(_shadowProjectorPrefab);
      }

      // The target starts at the hero's own spot.
      TargetPosition = transform.position;
    }

    /// <summary>
    /// Does nothing until Start has created the projector, so the first OnEnable, which runs before
    /// Start, has no effect.
    /// </summary>
    public void SetShadowEnabled(bool enabled)
    {
      if (_shadowProjectorInstance != null)
      {
        _shadowProjectorInstance.gameObject.SetActive(enabled);
      }
    }

    public void OnDisable()
    {
      SetShadowEnabled(false);
    }

    public void OnEnable()
    {
      SetShadowEnabled(true);
    }

    private bool _isInAerostat;

    public bool IsInAerostat
    {
      get { return _isInAerostat; }

      set
      {
        _isInAerostat = value;
        // Mirrors the flag into the animator's "IsInAerostat" bool.
        Animator.SetBool("IsInAerostat", value);
      }
    }

    /// <summary>
    /// Yields once per frame until Update's glide sets _isTargetReached; the glide only advances on
    /// frames where the hero isn't controlled or an animation event has started, and not while
    /// Update returns early.
    /// </summary>
    public IEnumerator MoveToCoroutine(Vector3 pos)
    {
      MoveTo(pos);
      while (!_isTargetReached)
      {
        yield return new WaitForEndOfFrame();
      }
    }

    /// <summary>
    /// A second call replaces a running glide, since the covered fraction restarts at 0 from the
    /// current position.
    /// </summary>
    public void MoveTo(Vector3 pos)
    {
      _coveredDistanceNorm = 0f;
      _isTargetReached = false;
      _isMovingToTargetPosition = true;
      _moveToTargetFromPosition = transform.position;
      _moveToTargetDestinationPosition = pos;
      TargetPosition = pos;
      // A zero length (target equal to the start) is reached on the next Update.
      _pathLength = (_moveToTargetDestinationPosition - _moveToTargetFromPosition).magnitude;
    }

    [SerializeField]
    public float _delayBeforeRunning;
    bool _isDelayRun;

    /// <summary>
    /// While it runs, Update stops right after raising Touched, so the hero neither steers nor
    /// glides; speed and acceleration begin again from zero.
    /// </summary>
    public IEnumerator DelayRunning()
    {
      _isDelayRun = true;
      Animator.SetFloat("Speed", 0);
      _accelerationProgress = 0;
      yield return new WaitForSeconds(_delayBeforeRunning);
      _isDelayRun = false;
    }

    public Vector3 TargetPosition
    {
      get
      {
        return _targetPosition;
      }

      set
      {
        _prevPosition = _targetPosition;
        _targetPosition = value;
      }
    }

    /// <summary>
    /// Keeps the hero from going below height 0, toward which the downward part of _moveDirection
    /// pushes it on every move.
    /// </summary>
    public void FixedUpdate()
    {
      if (transform.position.y < 0)
      {
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
      }
    }

    public void ResetRotation()
    {
      SetRotation(Quaternion.LookRotation(_currentDirection));
    }

    public void Update()
    {
      // A disabled map freezes the hero and sends speed 0 to the animator without changing
      // _currentSpeed.
      if (UiController.IsMapDisabled)
      {
        Animator.SetFloat("Speed", 0);
        return;
      }

      if (_shadowProjectorInstance != null)
      {
        _shadowProjectorInstance.transform.position = _shadowTarget.transform.position;
      }

      // Only the first touch is used.
      var touch = InputController.Touches.FirstOrDefault();
      var aerostatEvent = CurrentAnimationEvent as AerostatEvent;
      if (touch != null && aerostatEvent == null)
      {
        OnTouched();
      }

      if (_isDelayRun)
      {
        return;
      }
      
      // A parented hero gets no steering, gliding, turning or animator speed from this method.
      if (transform.parent != null)
      {
        return;
      }

      EndlessLandscape.Instance.AttractionPointer.gameObject.SetActive(!_isCurrentlyAnimated);

      // Steering needs control and no running animation event; otherwise the glide branch below is
      // tried.
      if (IsControlled && !AnimationEvent.IsAnimationEventStarted)
      {
        // A fresh 0 to 1 value for the animator's "Random" parameter on each steering frame.
        Animator.SetFloat("Random", UnityEngine.Random.Range(0f, 1f));
        if (touch != null)
        {
          // A touch on a UI button ends this frame's update here.
          if (UiController.IsClickButton(touch.Position))
          {
            return;
          }

          // A steering touch ends the home pose; the call only acts if the hero was at home.
          PlayAtHomeAnimatoin(false);
          // Example: keys at times 0 and 1 with frames of 0.016 s take about 63 held frames to
          // reach 1, where progress then stays.
          _accelerationProgress = Mathf.Clamp(_accelerationProgress + Time.deltaTime, accelerationCurve[0].time,
            accelerationCurve[accelerationCurve.length - 1].time);

          Vector2 playerScreenPosition = Camera.WorldToScreenPoint(transform.position);
          Vector2 pointerScreenDelta = touch.Position - playerScreenPosition;
          var moveNormDirection = Vector3.zero;

          // Compared squared: with threshold 3, a delta of (2, 2) gives 8 < 9 and no direction, so
          // the hero is only pressed downward while progress still grows.
          if (pointerScreenDelta.sqrMagnitude > _movementThreshold * _movementThreshold)
          {
            // Screen x becomes world x and screen y becomes world z; a delta of (30, 40) pixels
            // gives (0.6, 0, 0.8) after normalizing.
            moveNormDirection = new Vector3(pointerScreenDelta.x, 0, pointerScreenDelta.y);
            if (moveNormDirection.sqrMagnitude > 1f)
            {
              moveNormDirection.Normalize();
            }
          }

          // The target lies at most one unit ahead in the touch direction.
          TargetPosition = transform.position + moveNormDirection;
          var dir = new Vector3(TargetPosition.x, 0, TargetPosition.z) - new Vector3(transform.position.x, 0, transform.position.z);
          // A touch under the hero keeps the direction it faces.
          if (dir != Vector3.zero)
          {
            TargetDirection = dir.normalized;
          }
          // A horizontal step scaled by frame time plus a fixed 9.8 downward part; Move multiplies
          // both by _currentSpeed.
          _moveDirection = (dir.normalized * Time.deltaTime + Vector3.down * 9.8f);
        }
        else
        {
          // Without a touch, progress falls back toward the first key, so speed follows the curve
          // back down.
          _accelerationProgress = Mathf.Clamp(_accelerationProgress - Time.deltaTime, accelerationCurve[0].time,
              accelerationCurve[accelerationCurve.length - 1].time);
        }

        // An animated hero is not moved here.
        if (!IsCurrentlyAnimated)
        {
          _currentSpeed = accelerationCurve.Evaluate(_accelerationProgress);
          if (_currentSpeed > 0)
          {
            // A curve value of zero or below leaves the hero in place.
            _controller.Move(_moveDirection * _currentSpeed);
          }
        }
      }
      else if (!_isTargetReached)
      {
        // The step uses the last key's value as speed, normalized by path length, so travel time
        // is _pathLength divided by that value; a zero path is covered at once.
        _coveredDistanceNorm = _pathLength > 0 ? _coveredDistanceNorm + accelerationCurve[accelerationCurve.length - 1].value * Time.deltaTime / _pathLength : 1f;
        // The position is written directly, not through Move, so the glide ignores collisions.
        // Example: a last key value of 2 and a 4-unit path add 0.5 per second, arriving after 2 s.
        _controller.transform.position= Vector3.Lerp(_moveToTargetFromPosition, TargetPosition, _coveredDistanceNorm);
        if (_coveredDistanceNorm >= 1f)
        {
          _coveredDistanceNorm = 0;
          _isTargetReached = true;
          OnTargetReached();
          _currentSpeed = 0;
          _moveDirection = Vector3.zero;
        }
        else
        {


          // The speed is the curve at its last key's time, the one the step above uses.
          _currentSpeed = accelerationCurve.Evaluate(accelerationCurve[accelerationCurve.length - 1].time);
          var dir = new Vector3(TargetPosition.x, 0, TargetPosition.z) - new Vector3(transform.position.x, 0, transform.position.z);
          TargetDirection = dir.normalized;
        }
      }

      // This covers steering, gliding and plain idle alike, so any stopped hero turns toward
      // _idleLookDirection.
      if (_currentSpeed < _speedThresholdToStartLookingAtUs)
      {
        TargetDirection = _idleLookDirection;
      }

      // The animator gets this frame's speed before an animated hero's speed is zeroed below.
      Animator.SetFloat("Speed", _currentSpeed);

      Vector3 moveDirection = Vector3.zero;

      _timeSinceTargetDirectionChanged += Time.deltaTime;
      // Slerp clamps its factor at 1, so once the elapsed time passes _rotationTime the facing
      // equals the target.
      _currentDirection = Vector3.Slerp(_fromTargetDirection, _targetDirection, _timeSinceTargetDirectionChanged / _rotationTime);
      
      if (!IsCurrentlyAnimated)
      {
        SetRotation(Quaternion.LookRotation(_currentDirection));
      }
      else
      {
        // With speed at 0, zone actions waiting for a stop can run while the hero is animated.
        _currentSpeed = 0;
      }

      // Clearing the point makes this fire once, until IsControlled is next set to true.
      if (_becameControlledPoint != null && Vector3.SqrMagnitude(transform.position - _becameControlledPoint.Value) > MovementDistanceThreshold * MovementDistanceThreshold)
      {
        _becameControlledPoint = null;
        // For every HeroTypes value and every tile, SetStaticHeroTransform is called with that
        // type as both arguments.
        foreach (HeroTypes heroType in Enum.GetValues(typeof(HeroTypes)))
        {
          foreach (var item in EndlessLandscape.Instance.Tiles)
          {
            item.SetStaticHeroTransform(heroType, heroType);
          }
        }
      }
    }

    private IEnumerator RotationCoroutine()
    {
      while (true)
      {
        yield return new WaitForEndOfFrame();
      }
    }

    /// <summary>
    /// Called for hits during CharacterController.Move; each hit on an object tagged "Tree" plays
    /// the leaf sound.
    /// </summary>
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
      if (hit.gameObject.tag == "Tree")
      {
        Sound.LeafShaking.Play();
      }
    }

    /// <summary>
    /// Nothing happens for an uncontrolled hero or an empty list, and neither case marks the zone.
    /// </summary>
    public void OnStayInInteractiveZone(List<EventDelegate> executionList, InteractiveZone zone)
    {
      if (!IsControlled)
      {
        return;
      }

      // A zone's stay actions are started once until the hero exits the zone.
      if (_occupiedInteractiveZones.Contains(zone))
      {
        return;
      }

      if (executionList.Count > 0)
      {
        _occupiedInteractiveZones.Add(zone);
        StartCoroutine(ActionInInteractiveZoneCoroutine(executionList, zone));
      }
    }

    private IEnumerator ActionInInteractiveZoneCoroutine(List<EventDelegate> executionList, InteractiveZone zone)
    {
      bool isExecuted = false;
      // Waits until the hero has fully stopped before running the zone actions; leaving the zone
      // first drops them.
      while (!isExecuted && _occupiedInteractiveZones.Contains(zone))
      {
        yield return new WaitForEndOfFrame();
        if (!isExecuted && _currentSpeed == 0f)
        {
          isExecuted = true;
          // The zone's delegates run once; the loop then ends.
          EventDelegate.Execute(executionList);
        }
      }
    }

    public void OnExitInteractiveZone(InteractiveZone interactiveZone)
    {
      // Removing the zone ends a waiting coroutine without running its actions and lets a later
      // stay start them again.
      _occupiedInteractiveZones.Remove(interactiveZone);
    }

    public void SetRotation(Quaternion rotation)
    {
      // Only the mesh turns; the root transform, and with it the CharacterController, keeps its
      // rotation.
      _mesh.transform.localRotation = rotation;
    }

    public bool IsControlled
    {
      get
      {
        return _isControlled;
      }

      set
      {
        _isControlled = value;
        // Becoming controlled makes this the landscape's active hero and the game's current hero
        // type; an already recorded start point is kept.
        if (_isControlled)
        {
          EndlessLandscape.Instance.ActiveHero = this;
          GameMain.CurrentHero = HeroType;
          if (_becameControlledPoint == null)
          {
            _becameControlledPoint = transform.position;
          }
        }
        else
        {
          // Losing control drops the start point, so the tile reset cannot fire, and zeroes the
          // speed.
          _becameControlledPoint = null;
          _currentSpeed = 0;
        }
      }
    }

    /// <summary>
    /// Puts the held object into slot with zero local offset, identity rotation and unit scale,
    /// then frees the hand; empty-handed calls do nothing.
    /// </summary>
    public void ReturnObject(GameObject slot)
    {
      if (_takenObject == null)
      {
        return;
      }

      _takenObject.transform.SetParent(slot.transform);
      _takenObject.transform.localPosition = Vector3.zero;
      _takenObject.transform.localScale = Vector3.one;
      _takenObject.transform.localRotation = Quaternion.identity;
      _takenObject = null;
    }

    /// <summary>
    /// One object at a time: a null object, or a take while already holding one, is ignored.
    /// </summary>
    public void TakeObject(GameObject obj)
    {
      if (obj == null || _takenObject != null)
      {
        return;
      }

      _takenObject = obj;

      obj.transform.SetParent(_handSlot.transform);
      obj.transform.localPosition = Vector3.zero;
      obj.transform.localScale = Vector3.one;
      obj.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Moves obj's local position from from to to over MechanimAnimationEvent.TransitionDuration
    /// seconds; with 0.25 s, halfway is reached after 0.125 s.
    /// </summary>
    private IEnumerator SmoothChangeObjectPositionCoroutine(Transform obj, Vector3 from, Vector3 to)
    {
      var duration = MechanimAnimationEvent.TransitionDuration;
      var elapsedTime = 0f;
      // Loops until the exact target is reached; Lerp reaches it once progress is at least 1.
      while (obj.localPosition != to)
      {
        var progress = elapsedTime / duration;
        obj.localPosition = Vector3.Lerp(from, to, progress);
        yield return new WaitForEndOfFrame();
        elapsedTime += Time.deltaTime;
      }
    }

    private bool _isAtHome;
    private MechanimAnimationEvent _fromHomeMechanimAnimationEvent;

    /// <summary>
    /// Acts only when the state changes. Entering home resets root and mesh rotation, hooks the
    /// from-home animation's events and marks the hero animated, which hides the attraction pointer
    /// and stops steering until that state exits.
    /// </summary>
    public void PlayAtHomeAnimatoin(bool isAtHome)
    {
      if (isAtHome != _isAtHome)
      {
        if (Animator == null)
        {
          Animator = GetComponentInChildren<Animator>();
        }

        if (Animator != null)
        {
          Animator.SetBool("IsAtHome", isAtHome);
        }

        if (isAtHome)
        {
          transform.localRotation = _mesh.transform.localRotation = Quaternion.identity;
          // More than one behaviour with this name makes SingleOrDefault throw; none leaves the
          // events unhooked.
          var mechAnimEvents = Animator.GetBehaviours<MechanimAnimationEvent>();
          _fromHomeMechanimAnimationEvent = mechAnimEvents.SingleOrDefault(b => b.AnimationName == "changeChar_fromHome");
          if (_fromHomeMechanimAnimationEvent != null)
          {
            _fromHomeMechanimAnimationEvent.StateExit += FromHomeStateExit;
            _fromHomeMechanimAnimationEvent.AnimationEventFrameReached += FromHomeFrameReached;
          }
          IsCurrentlyAnimated = true;
        }
      }
      _isAtHome = isAtHome;
    }

    /// <summary>
    /// Unhooks itself, so it fires once per home entry.
    /// </summary>
    private void FromHomeFrameReached(Animator animator)
    {
      if (_fromHomeMechanimAnimationEvent != null)
      {
        _fromHomeMechanimAnimationEvent.AnimationEventFrameReached -= FromHomeFrameReached;
      }
      OnExtitFromHomeAnimationFrameReached();
    }

    /// <summary>
    /// Unhooks itself, then hands steering back by clearing IsCurrentlyAnimated.
    /// </summary>
    private void FromHomeStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      if (_fromHomeMechanimAnimationEvent != null)
      {
        _fromHomeMechanimAnimationEvent.StateExit -= FromHomeStateExit;
      }
      IsCurrentlyAnimated = false;
      OnExtitFromHomeAnimationComplete();
    }

    private void OnExtitFromHomeAnimationComplete()
    {
      if (ExtitFromHomeAnimationComplete != null)
      {
        ExtitFromHomeAnimationComplete();
      }
    }

    private void OnExtitFromHomeAnimationFrameReached()
    {
      if (ExtitFromHomeAnimationFrameReached != null)
      {
        ExtitFromHomeAnimationFrameReached();
      }
    }

    private bool _isMovingToTargetPosition;
    private PlayerControl _lastActiveHero;
    /// <summary>
    /// Fraction of the glide path covered, from 0 to 1.
    /// </summary>
    private float _coveredDistanceNorm;
    /// <summary>
    /// Straight-line length of the glide; 0 when MoveTo targets the current spot.
    /// </summary>
    private float _pathLength;

    private Vector3 _moveToTargetFromPosition;
    private Vector3 _moveToTargetDestinationPosition;
    /// <summary>
    /// Starts true, so Update's glide branch stays idle until the first MoveTo.
    /// </summary>
    private bool _isTargetReached = true;

    private void OnTargetReached()
    {
      if (TargetReached != null)
      {
        TargetReached(this);
      }
    }

    public void OnTouched()
    {
      if (Touched != null)
      {
        Touched();
      }
    }
  }
}
