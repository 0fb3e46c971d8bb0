/*
 * Logs each Unity lifecycle callback (Awake, Start, OnEnable, OnDisable, OnDestroy) with the
 * object's name, Time.frameCount and RealTime.time. Reading the console then shows the order in
 * which the engine invokes these callbacks and which frame each one lands in.
 */
using UnityEngine;

namespace MisaTix.Unity.Map
{
    public class EchoScriptExecutionEvents : MonoBehaviour
    {
        void Awake()
        {
            // Printing the frame count next to the time shows whether two callbacks fired in the
            // same frame, such as Awake and OnEnable on an active object.
            Debug.Log(string.Format("{0}: TestComponentEvents.Awake() frame:{1} time:{2}", 
                name, 
                Time.frameCount, 
                RealTime.time));
        }
        
        void Start()
        {
            Debug.Log(string.Format("{0}: TestComponentEvents.Start() frame:{1} time:{2}", 
                name, 
                Time.frameCount, 
                RealTime.time));
        }
        
        void OnEnable()
        {
            Debug.Log(string.Format("{0}: TestComponentEvents.OnEnable() frame:{1} time:{2}", 
                name, 
                Time.frameCount,
                RealTime.time));
        }
        
        void OnDisable()
        {
            Debug.Log(string.Format("{0}: TestComponentEvents.OnDisable() frame:{1} time:{2}", 
                name, 
                Time.frameCount,
                RealTime.time));
        }
        
        void OnDestroy()
        {
            Debug.Log(string.Format("{0}: TestComponentEvents.OnDestroy() frame:{1} time:{2}", 
                name, 
                Time.frameCount, 
                RealTime.time));
        }
    }
}
