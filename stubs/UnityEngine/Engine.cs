// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): Unity cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        public static void Destroy(Object obj) { throw new NotImplementedException(); }
        public static void Destroy(Object obj, float t) { throw new NotImplementedException(); }
        public static Object Instantiate(Object original) { throw new NotImplementedException(); }
        public static void DontDestroyOnLoad(Object target) { throw new NotImplementedException(); }
        public static implicit operator bool(Object exists) { throw new NotImplementedException(); }
    }

    public class Component : UnityEngine.Object
    {
        public Transform transform { get; }
        public GameObject gameObject { get; }
        public string tag { get; set; }
        public T GetComponent<T>() { throw new NotImplementedException(); }
        public T[] GetComponentsInChildren<T>() { throw new NotImplementedException(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
    }

    public class Behaviour : UnityEngine.Component
    {
        public bool enabled { get; set; }
    }

    public class MonoBehaviour : UnityEngine.Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
        public void StopCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
        public void StopAllCoroutines() { throw new NotImplementedException(); }
    }

    public sealed class GameObject : UnityEngine.Object
    {
        public GameObject() { throw new NotImplementedException(); }
        public GameObject(string name) { throw new NotImplementedException(); }
        public Transform transform { get; }
        public GameObject gameObject { get; }
        public int layer { get; set; }
        public string tag { get; set; }
        public bool activeSelf { get; }
        public void SetActive(bool value) { throw new NotImplementedException(); }
        public T AddComponent<T>() where T : Component { throw new NotImplementedException(); }
        public T GetComponent<T>() { throw new NotImplementedException(); }
        public T GetComponentInChildren<T>() { throw new NotImplementedException(); }
        public T[] GetComponentsInChildren<T>() { throw new NotImplementedException(); }
        public static GameObject Find(string name) { throw new NotImplementedException(); }
    }

    public class Transform : UnityEngine.Component
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; }
        public Quaternion rotation { get; set; }
        public Quaternion localRotation { get; set; }
        public Transform parent { get; set; }
        public int childCount { get; }
        public Transform GetChild(int index) { throw new NotImplementedException(); }
        public void LookAt(Transform target) { throw new NotImplementedException(); }
        public void LookAt(Vector3 worldPosition) { throw new NotImplementedException(); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { throw new NotImplementedException(); }
        public void Rotate(Vector3 axis, float angle) { throw new NotImplementedException(); }
        public void Translate(float x, float y, float z) { throw new NotImplementedException(); }
    }

    public sealed class Camera : UnityEngine.Behaviour
    {
        public static Camera main { get; }
        public float orthographicSize { get; set; }
        public Ray ScreenPointToRay(Vector3 position) { throw new NotImplementedException(); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { throw new NotImplementedException(); }
        public Vector3 WorldToScreenPoint(Vector3 position) { throw new NotImplementedException(); }
    }

    public class Collider : UnityEngine.Component
    {
        public Bounds bounds { get; }
        public bool isTrigger { get; set; }
    }

    public sealed class BoxCollider : UnityEngine.Collider
    {
        public Vector3 size { get; set; }
        public Vector3 center { get; set; }
    }

    public sealed class Rigidbody : UnityEngine.Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }
        public bool freezeRotation { get; set; }
    }

    public class Renderer : UnityEngine.Component
    {
        public bool enabled { get; set; }
        public Material material { get; set; }
        public Material[] materials { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; }
    }

    public class MeshRenderer : UnityEngine.Renderer
    {
    }

    public sealed class MeshFilter : UnityEngine.Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Mesh : UnityEngine.Object
    {
        public Mesh() { throw new NotImplementedException(); }
        public Vector3[] vertices { get; set; }
        public Color[] colors { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public void Clear() { throw new NotImplementedException(); }
    }

    public class Material : UnityEngine.Object
    {
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public int renderQueue { get; set; }
        public void SetColor(string name, Color value) { throw new NotImplementedException(); }
        public void SetTextureOffset(string name, Vector2 value) { throw new NotImplementedException(); }
    }

    public sealed class Shader : UnityEngine.Object
    {
        public static Shader Find(string name) { throw new NotImplementedException(); }
    }

    public class Texture : UnityEngine.Object
    {
        public Texture() { throw new NotImplementedException(); }
    }

    public sealed class Texture2D : UnityEngine.Texture
    {
    }

    public sealed class Animation : UnityEngine.Behaviour
    {
        public WrapMode wrapMode { get; set; }
        public AnimationState this[string name] { get { throw new NotImplementedException(); } }
        public bool Play() { throw new NotImplementedException(); }
        public bool Play(string animation) { throw new NotImplementedException(); }
        public bool Play(string animation, PlayMode mode) { throw new NotImplementedException(); }
        public void CrossFade(string animation, float fadeLength) { throw new NotImplementedException(); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { throw new NotImplementedException(); }
        public AnimationClip GetClip(string name) { throw new NotImplementedException(); }
    }

    public sealed class AnimationClip : UnityEngine.Object
    {
        public float length { get; }
    }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) { throw new NotImplementedException(); }
    }

    public sealed class AnimationState : UnityEngine.TrackedReference
    {
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; }
        public float length { get; }
        public float time { get; set; }
    }

    public class Animator : UnityEngine.Behaviour
    {
        public void SetTrigger(string name) { throw new NotImplementedException(); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { throw new NotImplementedException(); }
        public void Play(int stateNameHash) { throw new NotImplementedException(); }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; }
    }

    public sealed class ParticleSystem : UnityEngine.Component
    {
        public bool loop { get; set; }
        public void Play() { throw new NotImplementedException(); }
    }

    public sealed class AudioSource : UnityEngine.Behaviour
    {
    }

    public sealed class AudioClip : UnityEngine.Object
    {
    }

    public sealed class GUISkin : UnityEngine.Object
    {
    }

    public class AsyncOperation : UnityEngine.YieldInstruction
    {
        public bool isDone { get; }
    }

    public sealed class ResourceRequest : UnityEngine.AsyncOperation
    {
        public Object asset { get; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : UnityEngine.YieldInstruction
    {
        public WaitForSeconds(float seconds) { throw new NotImplementedException(); }
    }

    public sealed class Coroutine : UnityEngine.YieldInstruction
    {
    }

    public static class Resources
    {
        public static Object Load(string path) { throw new NotImplementedException(); }
        public static Object Load(string path, Type systemTypeInstance) { throw new NotImplementedException(); }
        public static T Load<T>(string path) where T : Object { throw new NotImplementedException(); }
        public static ResourceRequest LoadAsync(string path) { throw new NotImplementedException(); }
    }

    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y) { throw new NotImplementedException(); }
        public static Vector2 zero { get; }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { throw new NotImplementedException(); }
        public static float Distance(Vector2 a, Vector2 b) { throw new NotImplementedException(); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { throw new NotImplementedException(); }
        public static Vector2 operator *(Vector2 a, float d) { throw new NotImplementedException(); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public Vector3(float x, float y, float z) { throw new NotImplementedException(); }
        public Vector3(float x, float y) { throw new NotImplementedException(); }
        public float magnitude { get { throw new NotImplementedException(); } }
        public static Vector3 zero { get; }
        public static Vector3 one { get; }
        public static Vector3 up { get; }
        public static Vector3 down { get; }
        public static Vector3 left { get; }
        public static Vector3 forward { get; }
        public static float Distance(Vector3 a, Vector3 b) { throw new NotImplementedException(); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { throw new NotImplementedException(); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { throw new NotImplementedException(); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { throw new NotImplementedException(); }
        public static Vector3 operator *(Vector3 a, float d) { throw new NotImplementedException(); }
        public static Vector3 operator *(float d, Vector3 a) { throw new NotImplementedException(); }
        public static Vector3 operator /(Vector3 a, float d) { throw new NotImplementedException(); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get; }
        public static Quaternion Euler(float x, float y, float z) { throw new NotImplementedException(); }
        public static Vector3 operator *(Quaternion rotation, Vector3 point) { throw new NotImplementedException(); }
    }

    public struct Color
    {
        public float a;
        public static Color white { get; }
        public static Color red { get; }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { throw new NotImplementedException(); }
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        public float xMin { get; set; }
        public float yMin { get; set; }
        public bool Contains(Vector2 point) { throw new NotImplementedException(); }
    }

    public struct Bounds
    {
        public bool Contains(Vector3 point) { throw new NotImplementedException(); }
    }

    public struct Ray
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { throw new NotImplementedException(); }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask) { throw new NotImplementedException(); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { throw new NotImplementedException(); }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) { throw new NotImplementedException(); }
    }

    public sealed class Random
    {
        public static int Range(int min, int max) { throw new NotImplementedException(); }
    }

    public static class Mathf
    {
        public const float PI = 3.1415927f;
        public static float Abs(float f) { throw new NotImplementedException(); }
        public static float Sin(float f) { throw new NotImplementedException(); }
        public static float Cos(float f) { throw new NotImplementedException(); }
        public static float Max(float a, float b) { throw new NotImplementedException(); }
        public static int Max(int a, int b) { throw new NotImplementedException(); }
        public static float Clamp(float value, float min, float max) { throw new NotImplementedException(); }
        public static int Clamp(int value, int min, int max) { throw new NotImplementedException(); }
        public static float Clamp01(float value) { throw new NotImplementedException(); }
        public static float Lerp(float a, float b, float t) { throw new NotImplementedException(); }
        public static float MoveTowardsAngle(float current, float target, float maxDelta) { throw new NotImplementedException(); }
        public static float PingPong(float t, float length) { throw new NotImplementedException(); }
        public static float Repeat(float t, float length) { throw new NotImplementedException(); }
    }

    public static class Time
    {
        public static float time { get; }
        public static float deltaTime { get; }
        public static float timeScale { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; }
        public static bool GetMouseButton(int button) { throw new NotImplementedException(); }
        public static bool GetMouseButtonDown(int button) { throw new NotImplementedException(); }
        public static float GetAxis(string axisName) { throw new NotImplementedException(); }
    }

    public static class Debug
    {
        public static void Log(object message) { throw new NotImplementedException(); }
        public static void LogError(object message) { throw new NotImplementedException(); }
        public static void LogWarning(object message) { throw new NotImplementedException(); }
        public static void Break() { throw new NotImplementedException(); }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { throw new NotImplementedException(); }
    }

    public sealed class Handheld
    {
        public static void Vibrate() { throw new NotImplementedException(); }
    }

    public class Gradient
    {
        public Color Evaluate(float time) { throw new NotImplementedException(); }
    }

    public class AnimationCurve
    {
        public AnimationCurve() { throw new NotImplementedException(); }
        public float Evaluate(float time) { throw new NotImplementedException(); }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public sealed class RequireComponent : System.Attribute
    {
        public RequireComponent(Type requiredComponent) { throw new NotImplementedException(); }
    }

    public sealed class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName) { throw new NotImplementedException(); }
    }

    public sealed class ContextMenu : System.Attribute
    {
        public ContextMenu(string itemName) { throw new NotImplementedException(); }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
    }
}
