/*
 * Animator state behaviour that sets up and plays an AudioSource on the animated GameObject when
 * its state is entered or exited, according to m_Flags. Before each Play, SetClip copies the clip,
 * the combined volume and pitch, the loop flag and the mixer group onto the source. Stop only
 * stops the source while it still holds this behaviour's clip.
 */
using System;

using ZenveVio.Validation;

using UnityEngine;
using UnityEngine.Audio;

namespace ZenveVio.Audio
{
    /// <summary>
    /// Handy component for quickly setting up an animation state to play an audio clip on enter/exit.
    /// </summary>
    internal class AudioPlayerAnimationState : StateMachineBehaviour
    {
        #region Settings
        [SerializeField, EnumFlags( typeof( PlayFlags ) )] private PlayFlags m_Flags = PlayFlags.PlayOnStart;
        [SerializeField] [NotNull] private AudioClipBase m_AudioClip;
        [SerializeField] [NotNull] private AudioMixerGroup m_AudioGroup;
        [SerializeField, Range( 0, 1 )] [GteFloat( 0 )] [LteFloat( 1 )] private float m_Volume = 1;
        [SerializeField, Range( -3, 3 )] [GteFloat( -3 )] [LteFloat( 3 )] private float m_Pitch = 1;

        [Flags]
        private enum PlayFlags
        {
            /// <summary>
            /// The bit values 1, 2, 4 and 8 let flags be combined; the default is PlayOnStart
            /// alone.
            /// </summary>
            Loop = 1, StopOnExit = 1 << 1, PlayOnStart = 1 << 2, PlayOnExit = 1 << 3,
        }
        #endregion

        #region Animation
        override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
        {
            if( (m_Flags & PlayFlags.PlayOnStart) != 0 )
            {
                var source = animator.gameObject.GetComponent<AudioSource>();
                Play( source );
            }
        }

        override public void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
        {
            var source = animator.gameObject.GetComponent<AudioSource>();

            // A looping clip is stopped on exit. StopOnExit or Loop take precedence, so PlayOnExit
            // has no effect when either is set.
            if( (m_Flags & PlayFlags.StopOnExit) != 0 || (m_Flags & PlayFlags.Loop) != 0 )
            {
                Stop( source );
            }
            else if( (m_Flags & PlayFlags.PlayOnExit) != 0 )
            {
                Play( source );
            }
        }

        #endregion

        #region Play Audio
        /// <summary>
        /// Plays the audio source, should be called by editor or from an animation event.
        /// </summary>
        public void Play( AudioSource lAudioSource )
        {
            if( !lAudioSource )
            {
                Debug.LogError( "AudioPlayerAnimationState: No Audio Source." );
                return;
            }

            // If m_AudioClip is unset, SetClip leaves the source as it was, so the check below
            // sees whatever clip the source already held.
            SetClip( lAudioSource );
            if( !lAudioSource.clip )
            {
                Debug.LogError( "AudioPlayerAnimationState: Audio source has not set the clip." );
                return;
            }

            lAudioSource.Play();
        }

        /// <summary>
        /// Stops the audio source, should be called by editor or from an animation event.
        /// </summary>
        public void Stop( AudioSource lAudioSource )
        {
            if( !lAudioSource )
            {
                return;
            }

            // The source keeps playing when another clip has since been put on it.
            if( lAudioSource.clip != m_AudioClip.clip.audioClip )
            {
                Debug.LogError( "AudioPlayerAnimationState: Audio source has unexpected audio clip" );
                return;
            }

            lAudioSource.Stop();
        }
        #endregion

        private void SetClip( AudioSource lAudioSource )
        {
            if( !lAudioSource )
            {
                Debug.LogError( "AudioPlayerAnimationState: No Audio Source found." );
                return;
            }

            if( !m_AudioClip )
            {
                Debug.LogError( "AudioPlayerAnimationState: Could not play as no audio clip is set." );
                return;
            }

            var clp = m_AudioClip.clip;
            lAudioSource.clip = clp.audioClip;
            // Volumes multiply: an m_Volume of 0.5 with a clip volume of 0.8 gives 0.4.
            lAudioSource.volume = m_Volume * clp.volume;
            lAudioSource.loop = (m_Flags & PlayFlags.Loop) != 0;
            // 1 is neutral pitch, so the offsets add: an m_Pitch of 1.2 with a clip pitch of 1.1
            // gives 1.3. The result is clamped to the same -3 to 3 range that the Range attribute
            // uses.
            lAudioSource.pitch = Mathf.Clamp( m_Pitch - 1 + clp.pitch, -3, 3 );
            lAudioSource.outputAudioMixerGroup = m_AudioGroup;
        }
    }
}
