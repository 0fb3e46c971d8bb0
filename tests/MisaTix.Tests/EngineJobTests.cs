/*
 * Checks that after one frame an object named GameAudio, which the test never created, sits at the
 * main camera's position. It also checks that a second GameAudio added by hand still leaves a
 * single GameAudio and a single AudioListener after the next frame.
 */
using MisaTix.Example;
using UnityEngine;
using Xunit;

namespace MisaTix.Tests
{
    /// <summary>Jobs that need only the engine: the boot scene's audio listener.</summary>
    public class EngineJobTests
    {
        [Fact]
        public void OneAudioListenerFollowsTheMainCamera()
        {
            TestHost.Start();
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(1, 2, 3);
            EngineHost.Frames(1);
            Assert.Equal(new Vector3(1, 2, 3), Host.Find("GameAudio").transform.position);

            new GameObject("GameAudio").AddComponent<GameAudio>();
            EngineHost.Frames(1);
            Assert.Single(Object.FindObjectsOfType<GameAudio>());
            Assert.Single(Object.FindObjectsOfType<AudioListener>());
        }
    }
}
