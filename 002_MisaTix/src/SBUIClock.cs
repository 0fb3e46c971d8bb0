/*
 * Shows local wall-clock time as HH:mm:ss on the attached UILabel, refreshing at most every 0.1 s
 * of real time.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SBUIClock : MonoBehaviour
{

	UILabel _label = null;
	float _nextSampleTime = 0.0f;
	
	void Awake()
	{
		_label = GetComponent<UILabel>();
	}

    void OnEnable()
    {
        // float.MinValue makes the first Update after enabling draw at once.
        _nextSampleTime = float.MinValue;
    }

	void Update()
	{
		if(_label && _nextSampleTime < RealTime.time)
		{
			_label.text = System.DateTime.Now.ToString("HH:mm:ss");
			_nextSampleTime = RealTime.time + 0.1f;
		}
	}
}
