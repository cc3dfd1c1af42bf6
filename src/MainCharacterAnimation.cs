/*
 * Drives the character's Animation component from gameplay commands: jump, crouch, return to run,
 * left and right moves, hits and deaths. Most commands start a transition clip and record what
 * follows it. Once nothing is playing, Update plays the recorded clip or the run clip. A hit
 * blends its clip over the current one and then fades its weight out. A death plays an entry clip
 * and then a fall clip; for ground deaths it calls the given callback when playback stops. Update
 * does nothing while the stage is paused or inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

//##################################################################
// Animation management script
//##################################################################
public class MainCharacterAnimation : MonoBehaviour 
{
	/// <summary>
	/// These values index the rows of _horizontalAnims, so their order must match the table's row
	/// order.
	/// </summary>
	private enum VerticalState { Idle, Jumping, Crouching }
	/// <summary>
	/// These values index the table's columns: Left is 0 and Right is 1.
	/// </summary>
	private enum HorizontalCommand { Left, Right }

	[SerializeField]
	private Animation _characterAnimation;

	private VerticalState _verticalState = VerticalState.Idle;

	#region Animation list

	// Idle
	private const string _animName_Idle1 = "Run";
	private const string _animName_Idle2 = "Run";
	private const string _animName_Idle3 = "Run";
	private const string _animName_Idle4 = "Run";
	private static List<string> _idleAnim = new List<string>()
	{
		"Anim_Idle01",
		"Anim_Idle02",
		"Anim_Idle03",
		"Anim_Idle04_danger"
	};

	// Jump
	private const string _animName_JumpIn = "RunToJump";
	private const string _animName_JumpLoop = "IdleJump";
	private const string _animName_JumpOut = "JumpToRun";
	
	// Crouch
	private const string _animName_CrouchIn = "RunToCrouch";
	private const string _animName_CrouchLoop = "CrouchIdle";
	private const string _animName_CrouchOut = "CrouchToRun";
	
	// Left / Right
	private const string _animName_Left = "RunLeft";
	private const string _animName_LeftJump = "Anim_Jump_Left";
	private const string _animName_LeftCrouch = "Anim_Roll_Left_Low";
	private const string _animName_Right = "RunRight";
	private const string _animName_RightJump = "Anim_Jump_Right";
	private const string _animName_RightCrouch = "Anim_Roll_Right_Low";
	private static string[,] _horizontalAnims = new string[,]
	{
		{ _animName_Left, _animName_Right },
		{ _animName_LeftJump, _animName_RightJump },
		{ _animName_LeftCrouch, _animName_RightCrouch }
	};

	// Hit
	private const string _animName_Hit_Simple = "HitAndRun";

	// Death
	private const string _animName_DeathIn_Low = "HitLow";
	private const string _animName_DeathIn_Medium = "HitMedium";
	private const string _animName_DeathIn_High = "HitHigh";
	private const string _animName_DeathIdle = "HitAndRun";
	private const string _animName_DeathOut = "HitFall";
	
	private const string _animName_DeathAll_High = "Anim_Hit_High_Death";
	private const string _animName_DeathAll_Obstacle = "Anim_Hit_Small_Death";

	#endregion

	#region Animation Speed

	/// <summary>
	/// Clips not listed here play at speed 1, through GetAnimSpeed. Keys are clip names, so
	/// _animName_DeathIdle shares the HitAndRun entry and its speed of 3.
	/// </summary>
	private static Dictionary<string, float> _speedByAnimation = new Dictionary<string, float>()
	{
		{ _animName_Idle1, 3f },
		{ _animName_JumpIn, 2f },
		{ _animName_JumpLoop, 2f },
		{ _animName_JumpOut, 3f },
		{ _animName_DeathIn_Low, 2f },
		{ _animName_DeathIn_Medium, 2f },
		{ _animName_DeathIn_High, 2f },
		{ _animName_CrouchIn, 2f },
		{ _animName_CrouchLoop, 2f },
		{ _animName_CrouchOut, 3f },
		{ "HitIdle", 2f },
		{ _animName_DeathOut, 2f },
		{ _animName_Left, 3f },
		{ _animName_Right, 3f },
		{ _animName_Hit_Simple, 3f },
	};

	private static float GetAnimSpeed(string animName)
	{
		if (!_speedByAnimation.ContainsKey(animName))
			return 1f;

		return _speedByAnimation[animName];
	}

	#endregion

	#region State Management

	private string _currentAnimationName;

	/// <summary>
	/// Set by the transition helpers and read by UpdateTransition when playback stops; every
	/// PlayAnimationDirectly call clears it.
	/// </summary>
	private string _nextAnimationName;
	private float _nextAnimationFadeLength;
	/// <summary>
	/// When true, the finished transition is followed by the run clip instead of
	/// _nextAnimationName.
	/// </summary>
	private bool _nextAnimationIdle;

	#endregion

	#region Hit and death management

	/// <summary>
	/// A negative value means no hit fade has started; PlayHitAnimation sets it to 0 and Update
	/// then advances it.
	/// </summary>
	private float _hitAnimationTimer = -1f;

	/// <summary>
	/// The hit clip's weight stays at 1 for 0.2 s, then falls linearly to 0 over 0.4 s.
	/// </summary>
	private float _hitAnimationStartWeight = 1f;
	private float _hitAnimationReduceWeightTime = 0.2f;
	private float _hitAnimationReduceWeightDuration = 0.4f;

	private bool _deathAnimation;
	private bool _deathInTheAir;

	private Action _endDeathAnimationCallback;

	#endregion

	private void PlayHitAnimation()
	{
		var animName = _animName_Hit_Simple;

		if (_characterAnimation != null && !string.IsNullOrEmpty(animName) && _characterAnimation[animName] != null)
		{
			// Blend mode mixes the hit clip with the running clip instead of fading the running
			// clip out.
			_characterAnimation[animName].blendMode = AnimationBlendMode.Blend;
			_characterAnimation.Blend(animName, _hitAnimationStartWeight, 0.1f);
			_hitAnimationTimer = 0f;
		}
	}

	private void PlayAnimationDirectly(string animationName, float fadeLength)
	{
		_nextAnimationName = null;

        
		if (_characterAnimation != null && animationName != null && _characterAnimation[animationName] != null)
		{
			var speed = GetAnimSpeed(animationName);

			// CrossFade leaves a clip alone if it is already playing. CrossFadeQueued with PlayNow
			// makes a new copy of the state and fades it in at once, so the clip restarts. Speed
			// and blend mode are set on that copy.
			if (_currentAnimationName == animationName)
			{
				// Queue the next animation
				var nextState = _characterAnimation.CrossFadeQueued(animationName, fadeLength, QueueMode.PlayNow);
				nextState.blendMode = AnimationBlendMode.Blend;
				nextState.speed = speed;
			}
			else
			{
				// Fade it in
				_characterAnimation[animationName].speed = speed;
				_characterAnimation.CrossFade(animationName, fadeLength);
			}
		}

		// Stored even when no clip was found, so a null name here stops UpdateTransition until the
		// next command.
		_currentAnimationName = animationName;
	}

	private void PlayTransitionAnimation(string transitionAnimation, string finalAnimation, float fadeLengthToTransition, float fadeLengthToFinal)
	{
		// PlayAnimationDirectly clears _nextAnimationName, so the follow-up clip can only be
		// stored after the call.
		PlayAnimationDirectly(transitionAnimation, fadeLengthToTransition);

		_currentAnimationName = transitionAnimation;
		_nextAnimationName = finalAnimation;
		_nextAnimationFadeLength = fadeLengthToFinal;
		_nextAnimationIdle = false;
	}

	private void PlayTransitionToIdleAnimation(string transitionAnimation, float fadeLengthToTransition)
	{
		PlayAnimationDirectly(transitionAnimation, fadeLengthToTransition);

		_currentAnimationName = transitionAnimation;
		// The call above leaves _nextAnimationName null, so only this flag decides what follows.
		_nextAnimationIdle = true;
	}

	private void PlayIdleAnimation()
	{
		PlayAnimationDirectly(_animName_Idle1, 0.2f);
		_currentAnimationName = _animName_Idle1;
    }

    /// <summary>
    /// An in-air death leads into DeathIdle and a ground death into DeathOut; the callback waits in
    /// UpdateDeathAnimation.
    /// </summary>
    private void PlayDeathAnimation(string animationName, float fadeLength, bool inTheAir, Action deathCallback)
	{
		_deathAnimation = true;

		_deathInTheAir = inTheAir;
		_endDeathAnimationCallback = deathCallback;


		if (_deathInTheAir)
		{
			PlayTransitionAnimation(animationName, _animName_DeathIdle, fadeLength, 0.2f);
		}
		else
		{
			PlayTransitionAnimation(animationName, _animName_DeathOut, fadeLength, 0.1f);
		}
	}

	private void UpdateTransition()
	{
		if (_currentAnimationName != null)
		{
            // Waits until no clip is playing, which includes a hit clip still blended in.
            if (!_characterAnimation.isPlaying)
            {
                if (_nextAnimationIdle)
                    PlayIdleAnimation();
                else if (_deathAnimation && _nextAnimationName == _animName_DeathIdle && !_deathInTheAir)
                    PlayTransitionAnimation(_animName_DeathIdle, _animName_DeathOut, _nextAnimationFadeLength, 0.1f);
                else
                    PlayAnimationDirectly(_nextAnimationName, _nextAnimationFadeLength);
            }
		}
	}

	#region Public Methods

	public void Jump()
	{
		ChangeVerticalState(VerticalState.Jumping);
	}

	public void ToIdle()
	{
		ChangeVerticalState(VerticalState.Idle);
	}

	public void Crouch()
	{
		ChangeVerticalState(VerticalState.Crouching);
	}

	public void Right()
	{
		PlayHorizontalAnim(HorizontalCommand.Right);
	}

	public void Left()
	{
		PlayHorizontalAnim(HorizontalCommand.Left);
	}

	public void Hit()
	{
		PlayHitAnimation();
	}

	/// <summary>
	/// Entry clips use a zero fade, so the death clip cuts in at once.
	/// </summary>
	public void DeathHigh(bool inTheAir, Action deathCallback)
	{
		PlayDeathAnimation(_animName_DeathIn_High, 0f, inTheAir, deathCallback);
	}

	public void DeathMedium(bool inTheAir, Action deathCallback)
	{
		PlayDeathAnimation(_animName_DeathIn_Medium, 0f, inTheAir, deathCallback);
	}

	public void DeathLow(bool inTheAir, Action deathCallback)
	{
		PlayDeathAnimation(_animName_DeathIn_Low, 0f, inTheAir, deathCallback);
	}

	/// <summary>
	/// Clears the airborne flag so UpdateDeathAnimation can call the callback once the fall clip
	/// stops.
	/// </summary>
	public void EndDeath()
	{
		_deathInTheAir = false;
		PlayAnimationDirectly(_animName_DeathOut, 0.2f);
	}

	#endregion

	#region Behaviour management

	private void ChangeVerticalState(VerticalState newVState)
	{
		// A repeated jump goes through, so the jump-in clip restarts; other repeated states are
		// ignored.
		if (_verticalState == newVState && newVState != VerticalState.Jumping)
			return;

		switch (newVState)
		{
			case VerticalState.Idle:
				// Leaves through CrouchOut when crouching, otherwise through JumpOut.
				string animIn = _verticalState == VerticalState.Crouching ? _animName_CrouchOut : _animName_JumpOut;
				PlayTransitionToIdleAnimation(animIn, 0.01f);
				break;
			case VerticalState.Crouching:
				PlayTransitionAnimation(_animName_CrouchIn, _animName_CrouchLoop, 0.2f, 0.2f);
				break;
			case VerticalState.Jumping:
				PlayTransitionAnimation(_animName_JumpIn, _animName_JumpLoop, 0.2f, 0.2f);
				break;
		}

		_verticalState = newVState;
	}

	private void PlayHorizontalAnim(HorizontalCommand command)
	{
		// Example: crouching (row 2) with Right (column 1) selects the right low roll clip.
		var animName = _horizontalAnims[((int)_verticalState), (int)command];

		if (_verticalState == VerticalState.Idle)
		{
			PlayTransitionToIdleAnimation(animName, 0.05f);
		}
		else
		{
			// After the move clip, playback returns to the loop clip of the current vertical
			// state.
			var loopAnimName = _verticalState == VerticalState.Crouching ? _animName_CrouchLoop : _animName_JumpLoop;
			PlayTransitionAnimation(animName, loopAnimName, 0.1f, 0.2f);
		}
	}

	void Update()
	{
		if (InGameStageOceanRun.Instance.Paused || !InGameStageOceanRun.Instance.Active)
		{
			return;
		}

		if (_hitAnimationTimer >= 0)
			UpdateHitAnimation(Time.deltaTime);
		// Runs on every active frame, so the debug keys stay live during play.
		UpdateDebug();
		UpdateTransition();
		UpdateDeathAnimation();
	}

	void Start()
	{
		Reset();
	}

	public void Reset()
	{
		ValbezoDebug.Log("[Animation] Reset");

		// The death flags and callback are cleared below, so UpdateDeathAnimation cannot call an
		// earlier death's callback.
		_verticalState = VerticalState.Idle;
		PlayIdleAnimation();
		_deathAnimation = false;
		_deathInTheAir = false;
		_endDeathAnimationCallback = null;
	}

	#endregion

	#region Update management

	private void UpdateDebug()
	{
		// A triggers a hit, Z/E/R ground deaths, Q/S/D in-air deaths and F the end of a death.
		// These calls pass null callbacks, so UpdateDeathAnimation never reports their end.
		if (Input.GetKeyDown(KeyCode.A))
		{
			Hit();
		}

		if (Input.GetKeyDown(KeyCode.Z))
		{
			DeathHigh(false, null);
		}

		if (Input.GetKeyDown(KeyCode.E))
		{
			DeathMedium(false, null);
		}

		if (Input.GetKeyDown(KeyCode.R))
		{
			DeathLow(false, null);
		}

		if (Input.GetKeyDown(KeyCode.Q))
		{
			DeathHigh(true, null);
		}

		if (Input.GetKeyDown(KeyCode.S))
		{
			DeathMedium(true, null);
		}

		if (Input.GetKeyDown(KeyCode.D))
		{
			DeathLow(true, null);
		}

		if (Input.GetKeyDown(KeyCode.F))
		{
			EndDeath();
		}
	}

	private void UpdateHitAnimation(float deltaTime)
	{
		_hitAnimationTimer += deltaTime;

		// Example: at 0.4 s, time is 0.2 and the weight is Lerp(1, 0, 0.5) = 0.5; from 0.6 s on
		// the weight is 0.
		if (_hitAnimationTimer > _hitAnimationReduceWeightTime)
		{
			var time = _hitAnimationTimer - _hitAnimationReduceWeightTime;
			var hitAnimationWeight = Mathf.Lerp(_hitAnimationStartWeight, 0f, time / _hitAnimationReduceWeightDuration);

			hitAnimationWeight = Mathf.Clamp01(hitAnimationWeight);

			_characterAnimation[_animName_Hit_Simple].weight = hitAnimationWeight;
		}
	}

	private void UpdateDeathAnimation()
	{

		// Only a ground death ends through the callback; an in-air death waits for EndDeath to
		// clear the airborne flag.
		if (_deathAnimation && _endDeathAnimationCallback != null && !_deathInTheAir)
		{
			if (!_characterAnimation.isPlaying)
			{
				_deathAnimation = false;
				_deathInTheAir = false;
                
				if (_endDeathAnimationCallback != null)
				{
					ValbezoDebug.Log("[Animation] End Death animation !");
					_endDeathAnimationCallback();
				}
			}
		}
	}

	#endregion
}
