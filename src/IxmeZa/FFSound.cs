using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace IxmeZa
{
    /// <summary>
    /// Holds the data for a single sound made up of a list of randomized audio clips.
    /// </summary>
    [System.Serializable]
    public class FFSound
    {
        /// <summary>
        /// The name of this sound.
        /// </summary>
        [SerializeField]
        string m_SoundName;

        /// <summary>
        /// The clip data holder that facilitates the randomization of audio clip selection on a per sound basis.
        /// </summary>
        [SerializeField]
        AudioPoolRandomClip m_Audio;

        /// <summary>
        /// Gets the name of this sound.
        /// </summary>
        public string Name
        {
            get
            {
                return m_SoundName;
            }
        }

        /// <summary>
        /// The clip data holder that facilitates the randomization of audio clip selection on a per sound basis.
        /// </summary>
        public AudioPoolRandomClip Audio
        {
            get
            {
                return m_Audio;
            }
        }

        public FFSound()
        {
        }

        public FFSound(string lName, AudioPoolRandomClip lClip)
        {
            m_SoundName = lName;
            m_Audio = lClip;
        }
    }

    /// <summary>
    /// Scriptable object to hold reference to a collection of FFSounds.
    /// </summary>
    [CreateAssetMenu(menuName = "BrivaRo/Audio/FFSoundCollection")]
    public class FFSoundCollection : ScriptableObject
    {
        /// <summary>
        /// List of all sounds in this collection
        /// </summary>
        [SerializeField]
        List<FFSound> m_Sounds;

        /// <summary>
        /// Dictionary of sounds for easy lookup, built by OptimizeLookup.
        /// </summary>
        Dictionary<string, FFSound> m_Lookup;

        /// <summary>
        /// Get a sound by name.
        /// </summary>
        public FFSound this[string lSoundName]
        {
            get
            {
                //If lookup table then use it.
                if (m_Lookup != null)
                {

                    // Once built, the dictionary alone is used; a sound missing from it is not
                    // searched for in the list.
                    if (m_Lookup.ContainsKey(lSoundName))
                    {
                        return m_Lookup[lSoundName];
                    }

                }
                //Else if not null then search sounds list
                else if (m_Sounds != null)
                {
                    for (int i = 0; i < m_Sounds.Count; i++)
                    {
                        // Name matching is exact and case sensitive; a null name in the list
                        // throws here.
                        if (m_Sounds[i].Name.Equals(lSoundName))
                        {
                            return m_Sounds[i];
                        }
                    }
                }
                //If all else fails return null.
                return null;
            }
        }

        /// <summary>
        /// Gets sound at given index, or null if out of bounds or the sound itself is null.
        /// </summary>
        public FFSound this[int lSoundIndex]
        {
            get
            {
                if (m_Sounds != null && lSoundIndex >= 0 && lSoundIndex < m_Sounds.Count)
                {
                    return m_Sounds[lSoundIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the number of sounds in this collection.
        /// </summary>
        public int Count
        {
            get
            {
                return m_Sounds == null ? 0 : m_Sounds.Count;
            }
        }

        /// <summary>
        /// Does this pool contain a sound with the given name.
        /// </summary>
        /// <param name="lSoundName">The name of the sound in question.</param>
        /// <returns>True / false depending on if the pool contains a sound with the given name.</returns>
        public bool ContainsSound(string lSoundName)
        {
            return this[lSoundName] != null;
        }

        /// <summary>
        /// Does this collection contain the given sound data.
        /// </summary>
        /// <param name="lSound">The sound in question.</param>
        /// <returns>True / false depending on if the collection contains the given sound data.</returns>
        public bool ContainsSound(AudioPoolRandomClip lSound)
        {
            // Compares by reference, so an equal copy of the clip data is not a match.
            for (int i = 0; i < m_Sounds.Count; i++)
            {
                if (m_Sounds[i].Audio == lSound)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets an array of the names of sounds in this collection.
        /// </summary>
        /// <returns>An all new array.</returns>
        public string[] GetSoundNames()
        {
            if (m_Sounds == null)
            {
                return new string[0];
            }

            string[] result = new string[m_Sounds.Count];
            for (int i = 0; i < m_Sounds.Count; i++)
            {
                result[i] = m_Sounds[i].Name;
            }
            return result;
        }

        /// <summary>
        /// Add a sound to this collection.  If a sound with the given name already exists then it will be overwritten.
        /// </summary>
        /// <param name="lName">The name of this sound.</param>
        /// <param name="lClip">The audio data of the sound.</param>
        public void AddClip(string lName, AudioPoolRandomClip lClip)
        {
            if (m_Sounds == null)
                m_Sounds = new List<FFSound>();

            //NOTE: The list and the dictionary stay in sync as long as we do the following three things.
            //1. Add items using the AddClip method only.
            //2. Remove items using the RemoveClip method only.
            //3. Make sure OptimizeLookup is called before querying by sound name.

            FFSound lSound;
            //Check and remove conflicting name.
            if (ContainsSound(lName))
            {
                // When the lookup is built, ContainsSound checks only the dictionary, so a name
                // that is in the list but not in the dictionary is not removed here.
                for(int i = 0; i < m_Sounds.Count; i++)
                {
                    if (m_Sounds[i].Name.Equals(lName))
                    {
                        // No index step back after removing, so of two adjacent entries with the
                        // same name the second is skipped.
                        m_Sounds.RemoveAt(i);
                    }
                }
            }

            //Add new item to list and lookup table if built.
            lSound = new FFSound(lName, lClip);
            // The new entry goes at the end, so replacing a sound moves it to the last index.
            m_Sounds.Add(lSound);
            if (m_Lookup != null)
            {
                if(m_Lookup.ContainsKey(lName))
                {
                    //If the key already exists then just overwrite the data.
                    m_Lookup[lName] = lSound;
                }
                else
                {
                    m_Lookup.Add(lName, lSound);
                }
            }
        }

        /// <summary>
        /// Convert the list data to a dictionary to optimize lookup calls.
        /// </summary>
        internal void OptimizeLookup()
        {
            if (m_Lookup == null)
            {
                m_Lookup = new Dictionary<string, FFSound>();
                for(int i = 0; i < m_Sounds.Count; i++)
                {
                    // Add throws on a duplicate name, so every name in the list must be unique
                    // before this runs.
                    m_Lookup.Add(m_Sounds[i].Name, m_Sounds[i]);
                }
            }
        }
    }

    /// <summary>
    /// Singleton instance of sound manager
    /// </summary>
    [ExecuteInEditMode]
    public class FFSoundManager : SingletonMonoBehaviour<FFSoundManager>
    {
        /// <summary>
        /// List of all sound collections registered to the manager.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("m_AudioPools")]
        List<FFSoundCollection> m_Collections;

        /// <summary>
        /// Global toggle for FFSoundMarker audio.  Does no affect direct play calls.
        /// </summary>
        public bool SoundsOn { get; set; }

        /// <summary>
        /// Unity's awake message.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            // Defaults to on at every Awake, whatever value it had before.
            SoundsOn = true;
            if (m_Collections != null)
            {
                for (int i = 0; i < m_Collections.Count; i++)
                {
                    m_Collections[i].OptimizeLookup();
                }
            }
        }

        /// <summary>
        /// Unity's update message.
        /// </summary>
        void Update()
        {

        }

        /// <summary>
        /// Play a sound from a collection.
        /// </summary>
        /// <param name="lCollectionName">Collection to search for sound in.</param>
        /// <param name="lSoundName">Name of sound to play.</param>
        /// <param name="lSource">Optional AudioSource to use.</param>
        /// <returns>AudioSource the sound was played on, or null is reqest failed.</returns>
        public AudioSource Play(string lCollectionName, string lSoundName, AudioSource lSource=null)
        {
            // When the request fails, the caller's source is returned unchanged, so a non-null
            // result does not prove a sound played.
            AudioSource lResult = lSource;
            if (!string.IsNullOrEmpty(lCollectionName) && !string.IsNullOrEmpty(lSoundName))
            {
                FFSoundCollection lCollection = GetCollection(lCollectionName);
                if (lCollection == null)
                {
                    Debug.LogError(string.Format("Unable to locate sound collection with name '{0}'", lCollectionName));
                }
                else
                {
                    FFSound lSound = lCollection[lSoundName];
                    if (lSound == null)
                    {
                        Debug.LogError(string.Format("Collection '{0}' does not contain sound entry with name '{1}'", lCollectionName, lSoundName));
                    }
                    else
                    {
                        lResult = lSound.Audio.PlayClip(lSource);
                    }
                }
            }
            return lResult;
        }

        /// <summary>
        /// Get the collection of the given name.
        /// </summary>
        /// <param name="lCollectionName">The name of the collection.</param>
        /// <returns>The collection found, or null if no collection was found.</returns>
        public FFSoundCollection GetCollection(string lCollectionName)
        {
            if (string.IsNullOrEmpty(lCollectionName))
            {
                return null;
            }
            for (int i = 0; i < m_Collections.Count; i ++)
            {
                // Matches by the asset's object name, case sensitive; when two share a name the
                // earlier one in the list wins.
                if (m_Collections[i].name.Equals(lCollectionName))
                {
                    return m_Collections[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Get a sound with the given name from the given collection.
        /// </summary>
        /// <param name="lCollectionName">The name of the collection.</param>
        /// <param name="lSoundName">The name of the sound.</param>
        /// <returns>The sound found in the given collection, or null.</returns>
        public FFSound GetSound(string lCollectionName, string lSoundName)
        {
            if (string.IsNullOrEmpty(lCollectionName) || string.IsNullOrEmpty(lSoundName))
            {
                Debug.LogError("Collection or sound name provided was null or empty.");
                return null;
            }
            FFSoundCollection lCollection = GetCollection(lCollectionName);
            if (lCollection != null)
            {
                return lCollection[lSoundName];
            }
            Debug.LogError("Failed to locate collection: " + lCollectionName);
            return null;
        }

        /// <summary>
        /// Determine if a collection of the given name is registered to this manager.
        /// </summary>
        /// <param name="lCollectionName">The name of the collection in question.</param>
        /// <returns>True/False depending on if the corresponding collection is registered to this manager.</returns>
        public bool IsCollectionRegistered(string lCollectionName)
        {
            return GetCollection(lCollectionName) != null;
        }

        /// <summary>
        /// Determine if the given collection is registered to this manager.
        /// </summary>
        /// <param name="lCollection">The collection in question</param>
        /// <returns>True/False depending on if the collection is registered to this manager.</returns>
        public bool IscollectionRegistered(FFSoundCollection lCollection)
        {
            if (lCollection == null)
            {
                return false;
            }
            for (int i = 0; i < m_Collections.Count; i ++)
            {
                if (m_Collections[i] == lCollection)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Add a collection to this manager.  If another collection with the same name is present then it will be overwritten.
        /// </summary>
        /// <param name="lCollection">The collection to add.</param>
        public void AddCollection(FFSoundCollection lCollection)
        {
            if (lCollection == null)
            {
                return;
            }

            // Replacing goes by name, so a different asset with the same name takes the old one's
            // place.
            FFSoundCollection lExisting = GetCollection(lCollection.name);
            if (lExisting != null)
            {
                m_Collections.Remove(lExisting);
            }

            m_Collections.Add(lCollection);
            // The lookup is built at registration so name queries on this collection use the
            // dictionary from then on.
            lCollection.OptimizeLookup();
        }

        /// <summary>
        /// Remove the given collection from the manager.  Does nothing if the collection is not currently registered.
        /// </summary>
        /// <param name="lCollection">The collection to remove.</param>
        public void RemoveCollection(FFSoundCollection lCollection)
        {
            if (lCollection == null)
            {
                return;
            }
            // Removes by name, so another registered collection with that name can be removed in
            // place of this one.
            RemoveCollection(lCollection.name);
        }

        /// <summary>
        /// Remove the collection and the given name.  Does nothing if a collection with the given name is not currently registered.
        /// </summary>
        /// <param name="lCollectionName">Name of the collection to remove.</param>
        public void RemoveCollection(string lCollectionName)
        {
            FFSoundCollection lCollection = GetCollection(lCollectionName);
            if (lCollection != null)
            {
                m_Collections.Remove(lCollection);
            }
        }
    }

    /// <summary>
    /// Lightweight data marker for sounds whose position is the same as it's marker.
    /// </summary>
    [System.Serializable]
    public class FFSoundMarker
    {
        /// <summary>
        /// Sound collection marker refers to.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("m_Pool")]
        string m_Collection;

        /// <summary>
        /// The sound name marker refers to.
        /// </summary>
        [SerializeField]
        string m_Sound;

        /// <summary>
        /// Gets the collection this marker refers to.
        /// </summary>
        public string Collection
        {
            get
            {
                return m_Collection;
            }
        }

        /// <summary>
        /// Gets the sound name this marker refers to.
        /// </summary>
        public string Sound
        {
            get
            {
                return m_Sound;
            }
        }

        public FFSoundMarker()
        {
        }

        /// <summary>
        /// Make an instance with the given collection and sound name.
        /// </summary>
        /// <param name="lCollection">The collection the sound is a member of.</param>
        /// <param name="lSound">The name of the sound to refer to.</param>
        public FFSoundMarker(string lCollection, string lSound)
        {
            SetSound(lCollection, lSound);
        }

        /// <summary>
        /// Replace the data this maker refers to.
        /// </summary>
        /// <param name="lCollection">The collection the sound is a member of.</param>
        /// <param name="lSound">The name of the sound to refer to.</param>
        public void SetSound(string lCollection, string lSound)
        {
            m_Collection = lCollection;
            m_Sound = lSound;
        }

        /// <summary>
        /// Get the random clip holder associated with this sound maker.  Useful if you need direct access to individual clips.
        /// </summary>
        /// <returns>The random clip the sound references, or null if not found.</returns>
        public AudioPoolRandomClip GetClip()
        {
            if (FFSoundManager.Instance != null)
            {
                FFSound lSound = FFSoundManager.Instance.GetSound(Collection, Sound);
                if (lSound != null)
                {
                    return lSound.Audio;
                }
            }
            // Also logged when the manager exists but the collection or sound is missing.
            Debug.LogError("Unable to locate FFSoundManager.Instance or no sound found matching this markers data.");
            return null;
        }

        /// <summary>
        /// Play the sound this marker refers to.
        /// </summary>
        /// <param name="lSource">AudioSource to play the sound on.</param>
        /// <returns>The AudioSource sound played on or null if unable to play.</returns>
        public AudioSource Play(AudioSource lSource=null)
        {
            // SoundsOn is checked only here, so direct manager Play calls ignore it.
            if (!string.IsNullOrEmpty(m_Collection) && !string.IsNullOrEmpty(m_Sound) && FFSoundManager.Instance != null && FFSoundManager.Instance.SoundsOn)
            {
                return FFSoundManager.Instance.Play(m_Collection, m_Sound, lSource);
            }
            //NOTE: At this point the source passed is returned regardless of whether audio was played or not.
            //In the case a source was passed, it is returned, in the case no source was passed and play failed, then
            //it isn't important.
            return lSource;
        }
    }
}
