/*
 * Plays sound effects and one music track. Each effect gets its own new GameObject with an
 * AudioSource, and a non-looping one is destroyed once its clip length has passed. Music reuses a
 * single AudioSource, created on first use and created again if it has been destroyed. I() returns
 * the one static instance.
 */
using UnityEngine;

namespace SKY
{
    // 声音: 音效按 id 取 Resources 的 sound/<id>, 音乐只有一个 AudioSource
    public class Sound
    {
        static Sound _sound = new Sound();
        AudioSource _music;

        public static Sound I()
        {
            return _sound;
        }

        // 没有这个声音时返回 null
        public AudioSource PlaySound(string id, Transform parent = null, bool isLoop = false)
        {
            if (string.IsNullOrEmpty(id)) return null;
            // A missing resource loads as null, and Play then returns null.
            return Play(Resources.Load<AudioClip>("sound/" + id), parent, isLoop);
        }

        public AudioSource PlaySound(AudioClip clip)
        {
            return Play(clip, null, false);
        }

        // 一个声音一个物体, 不循环的放完就删
        AudioSource Play(AudioClip clip, Transform parent, bool isLoop)
        {
            if (clip == null) return null;
            GameObject obj = new GameObject(clip.name);
            // A null parent leaves the object at the scene root.
            obj.transform.parent = parent;
            AudioSource audio = obj.AddComponent<AudioSource>();
            audio.clip = clip;
            audio.loop = isLoop;
            audio.Play();
            // Looping sounds stay until Release is called with their source.
            if (!isLoop) Object.Destroy(obj, clip.length);
            return audio;
        }

        public void PlayMusic(string id, bool isLoop)
        {
            // Unity's bool test is also false for a destroyed source, so one lost on scene change
            // is rebuilt.
            if (!_music) _music = new GameObject("music").AddComponent<AudioSource>();
            _music.clip = Resources.Load<AudioClip>("sound/" + id);
            _music.loop = isLoop;
            _music.Play();
        }

        public void Release(AudioSource audio)
        {
            // Destroys the whole object holding the source; a null or already destroyed source is
            // skipped.
            if (audio) Object.Destroy(audio.gameObject);
        }
    }
}
