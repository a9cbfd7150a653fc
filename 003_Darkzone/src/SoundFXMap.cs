/*
 * Builds a case-insensitive lookup from clip name to AudioClip out of the clips array during
 * Awake. GetClip returns the matching clip, or logs a warning and returns null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MeltaTro.Data;

public class SoundFXMap : AbstractResourceMap {
    private Dictionary<String, AudioClip> clipMap;
    public AudioClip[] clips;

    public SoundFXMap() {
    }

    public override void Awake() {
        base.Awake();
        // Capacity is set to the array length. Null entries are skipped, and Add throws if two
        // clips have names equal ignoring case.
        this.clipMap = new Dictionary<string, AudioClip>(clips.Length, StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < clips.Length; i++) {
            AudioClip aClip = clips[i];
            if (aClip != null) {
                this.clipMap.Add(aClip.name, aClip);
            }
        }
    }

    public AudioClip GetClip(String name) {
        AudioClip clip = null;
        // Missing names leave clip null, so one null check covers both the not-found case and a
        // null stored value.
        clipMap.TryGetValue(name, out clip);
        if (clip == null) {
            LogUtils.LogWarning("no clip in map with name: " + name + " - clips.Length  =" + clips.Length);
            return null;
        }
        return clip;
    }

    public override int Count() {
        return clips.Length;
    }

}
