// Stand-in for the Unity engine's player loop (not an API of Unity): the host calls Tick once a frame.
// Start runs once before a behaviour's first Update, Updates follow, then tweens and animators
// advance, and Destroy and a pending scene load apply at the end of the frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class FrameLoop {
        internal static readonly List<Object> pendingDestroys = new List<Object>();

        public static void Tick(float deltaTime, IEnumerable<KeyCode> heldKeys) {
            Input.heldBefore = Input.held;
            Input.held = new HashSet<KeyCode>(heldKeys);
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = new List<MonoBehaviour>();
            var animators = new List<Animator>();
            foreach (GameObject go in GameObject.live.ToArray()) {
                if (go.activeInHierarchy) {
                    foreach (Component component in go.components) {
                        if (component is MonoBehaviour behaviour) {
                            behaviours.Add(behaviour);
                        } else if (component is Animator animator) {
                            animators.Add(animator);
                        }
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                if (behaviour && !behaviour.started) {
                    behaviour.started = true;
                    SendMessage(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                if (behaviour) {
                    SendMessage(behaviour, "Update");
                }
            }
            Tweener.StepAll(deltaTime);
            foreach (Animator animator in animators) {
                if (animator) {
                    animator.Step(deltaTime);
                }
            }
            foreach (Object obj in pendingDestroys.ToArray()) {
                (obj as GameObject)?.DestroyNow(true);
            }
            pendingDestroys.Clear();
            SceneManager.ApplyPendingLoad();
        }

        // Forgets every object, asset, tween, scene and key, as a fresh start of the program.
        public static void Reset() {
            foreach (GameObject go in GameObject.live.ToArray()) {
                go.DestroyNow(false);
            }
            pendingDestroys.Clear();
            Tweener.active.Clear();
            Resources.assets.Clear();
            SceneManager.sceneBuilders.Clear();
            AudioSource.played.Clear();
            Input.held.Clear();
            Time.time = 0f;
        }

        // Calls a message method such as Start or Update, private ones included, by its name.
        internal static void SendMessage(Component target, string methodName) {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
