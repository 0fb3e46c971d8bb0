/*
 * Shows local wall-clock time as HH:mm:ss on the attached UILabel, resampling at most every 0.1
 * seconds of real time; enabling resets the timer so the next Update redraws.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SBUIClock : MonoBehaviour
{
    private UILabel _label;
    private float _nextSampleTime;
    
    void Awake()
    {
        _label = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        _nextSampleTime = float.MinValue;
    }

    void Update()
    {
        if (_label && !(_nextSampleTime >= RealTime.time))
        {
            _label.text = String.Format("{0:HH:mm:ss}",DateTime.Now);
            _nextSampleTime = RealTime.time + 0.1f;
        }
    }
}
