/*
 * Makes the camera follow the main character from an offset. Position, rotation and field of view
 * blend between a normal framing and a boss-fish framing by _cameraBossFishRatio. Reset must run
 * before Update can follow anything: it builds the base rotations from the Euler settings and
 * takes the character transform. Update smooths X and Y separately. It adds pitch as the character
 * rises above a threshold height. PreviewTransform sets a fixed pose for either framing without
 * following.
 */
using UnityEngine;

public class MainCameraOceanRun : MonoBehaviour
{
	[SerializeField]
	private Vector3 _baseCameraPosition = new Vector3(0f, 5.5f, -3.5f);
	
	[SerializeField]
	private Vector3 _baseCameraPositionDuringBossFish = new Vector3(0f, 11f, -7f);
	
	[SerializeField]
	private Vector3 _baseCameraRotation = new Vector3(31f, 0f, 0f);
	
	/// <summary>
	/// Built from _baseCameraRotation by Reset or PreviewTransform; it stays identity until one of
	/// them runs.
	/// </summary>
	private Quaternion _baseRotation = Quaternion.identity;
	
	[SerializeField]
	private Vector3 _baseCameraRotationDuringBossFish = new Vector3(31f, 0f, 0f);

	private Quaternion _baseRotationDuringBossFish = Quaternion.identity;
	
	[SerializeField]
	private float _fieldOfView = 95f;
	
	[SerializeField]
	private float _fieldOfViewDuringBossFish = 95f;

	[SerializeField]
	private float _cameraBossFishRatioSpeed = 0.5f;

	/// <summary>
	/// 0 selects the normal framing and 1 the boss-fish framing; the three blended properties
	/// interpolate on this value.
	/// </summary>
	private float _cameraBossFishRatio = 0f;
	
	[SerializeField]
	private float _followXAxisRatio = 0.7f;

	[SerializeField]
	private float _beginFollowHeight = 3.6f;

	[SerializeField]
	private float _followYAxisRatio = 1.3f;
	
	[SerializeField]
	private float _followYAxisSmoothTime = 0.1f;
	
	[SerializeField]
	private float _pitchAtFollowHeightRatio = 2f;
	
	private Transform _characterTransform;
	
	private float _currentYVelocity;
	private float _currentXVelocity;
	
	private Vector3 BaseCameraPosition
	{
		get
		{
			return Vector3.Lerp(_baseCameraPosition, _baseCameraPositionDuringBossFish, _cameraBossFishRatio);
		}
	}
	
	private Quaternion BaseCameraRotation
	{
		get
		{
			return Quaternion.Lerp(_baseRotation, _baseRotationDuringBossFish, _cameraBossFishRatio);
		}
	}

	private float FieldOfView
	{
		get
		{
			return Mathf.Lerp(_fieldOfView, _fieldOfViewDuringBossFish, _cameraBossFishRatio);
		}
	}
	
	void Update()
	{
		if (!InGameStageOceanRun.Instance.Active || InGameStageOceanRun.Instance.Paused || _characterTransform == null) return;
		
		var position = transform.position;
		var basePosition = BaseCameraPosition;

		var characterPosition = _characterTransform.position;
		var newPosition = characterPosition + basePosition;
		// X moves toward only a fraction of the target. With ratio 0.7 and a zero base X, a
		// character at x = 2 pulls the camera toward 1.4, with 0.1 s smoothing and a top speed of
		// 15.
		newPosition.x = Mathf.SmoothDamp(position.x, newPosition.x*_followXAxisRatio, ref _currentXVelocity, 0.1f, 15f, Time.deltaTime) ;
	
		// Only height above _beginFollowHeight counts. With the defaults, a character at y = 4.6
		// gives 1, which raises the target Y by 1.3 and adds 2 degrees of pitch.
		var yCompensation = Mathf.Max(characterPosition.y - _beginFollowHeight, 0f);
		var newYPos = yCompensation * _followYAxisRatio + basePosition.y;

		// Z is not smoothed; it stays the character's Z plus the base offset.
		newPosition.y = Mathf.SmoothDamp(transform.position.y, newYPos, ref _currentYVelocity, _followYAxisSmoothTime) ;
	
		transform.position = newPosition;
		transform.rotation = BaseCameraRotation * Quaternion.Euler(_pitchAtFollowHeightRatio * yCompensation, 0, 0);
		
		camera.fieldOfView = this.FieldOfView;
	}
	
	public void Reset()
	{
		_cameraBossFishRatio = 0;
		
		_baseRotation =  Quaternion.Euler(_baseCameraRotation);
		_baseRotationDuringBossFish = Quaternion.Euler(_baseCameraRotationDuringBossFish);
		
		_currentYVelocity = 0f;
		_currentXVelocity = 0f;
		
		if (InGameStageOceanRun.Instance.MainCharacter != null)
		{
			_characterTransform = InGameStageOceanRun.Instance.MainCharacter.transform;
		}
		
		// Snaps to the normal offset without the character position; the next Update pulls the
		// camera toward the character.
		transform.position = _baseCameraPosition;
		transform.rotation = _baseRotation;
	}
	
	public void PreviewTransform(float offset, bool bossMode)
	{
		_baseRotation =  Quaternion.Euler(_baseCameraRotation);
		_baseRotationDuringBossFish = Quaternion.Euler(_baseCameraRotationDuringBossFish);
		
		
		_cameraBossFishRatio = bossMode ? 1 : 0;
		
		
		transform.localPosition = BaseCameraPosition + Vector3.forward * offset;
		transform.localRotation = BaseCameraRotation;
	}
}
