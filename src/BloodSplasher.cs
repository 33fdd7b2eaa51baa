/*
 * Grows a blood splat under the object when its DamageDetection reports death. The splat starts at
 * scale 0.01 and grows toward the prefab's own scale, taking about five seconds. HideBlood removes
 * it.
 */
using UnityEngine;

[RequireComponent(typeof(DamageDetection))]
public class BloodSplasher : MonoBehaviour {
	private const float AnimTime  = 5f;
	private const float StartScale = 0.01f;

	private float _endScale;
	private float _deltaScale;

	private DamageDetection _dmg;
	private Transform       _blood;
	private bool            _isBlood;

	private void Awake()
	{
		_dmg = GetComponent<DamageDetection>();
		_dmg.Death += ShowBlood;
	}

	private void OnDestroy()
	{
		_dmg.Death -= ShowBlood;
	}

	private void ShowBlood()
	{
		_blood = Instantiate(LinkerScript.Instance.BloodPrefab).transform;
		_blood.SetParent(transform);
		_blood.transform.localPosition = Vector3.zero;
		// The prefab's own x scale becomes the target, and y grows by the same step.
		_endScale = _blood.localScale.x;
		_deltaScale = _endScale - StartScale;
		_blood.localScale = new Vector2(StartScale, StartScale);
		_isBlood = true;
	}

	private void Update()
	{
		if(!_isBlood){
			return;
		}

		// Growth stops once x reaches the target; the last step can overshoot it slightly.
		if(_blood.localScale.x >= _endScale){
			_isBlood = false;
			return;
		}

		Vector3 scale = _blood.localScale;
		// With a target of 1, the step is 0.99 per 5 seconds, about 0.198 per second.
		scale.x += _deltaScale*Time.deltaTime/AnimTime;
		scale.y += _deltaScale*Time.deltaTime/AnimTime;
		_blood.localScale = scale;
	}

	public void HideBlood(){
		_isBlood = false;
		// Expects ShowBlood to have run, since only it assigns _blood.
		Destroy(_blood.gameObject);
	}
}
