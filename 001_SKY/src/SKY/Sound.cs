using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKY;

namespace SKY
{
    public class Sound
    {
        public static Sound I() { throw new NotImplementedException(); }
        public AudioSource PlaySound(string id, Transform parent = null, bool isLoop = false) { throw new NotImplementedException(); }
        public AudioSource PlaySound(AudioClip clip) { throw new NotImplementedException(); }
        public void PlayMusic(string id, bool isLoop) { throw new NotImplementedException(); }
        public void Release(AudioSource audio) { throw new NotImplementedException(); }
    }
}
