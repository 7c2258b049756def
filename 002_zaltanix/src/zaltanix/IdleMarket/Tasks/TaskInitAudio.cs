/*
 * Sets the music and sound-effect volumes from their stored mute state, starts a random music
 * track, then completes.
 */
using Zaltanix.Core.Game.Audio;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskInitAudio : Task
	{
		[Inject] private AudioSystem _audioSystem = default;
		[Inject] private DiContainer _container   = default;

		protected override void DoStart()
		{
			InitializeSounds();
			Complete();
		}

		/// <summary>
		/// Each category gets volume 0 when muted and 1 otherwise, so the volume follows the mute
		/// flag.
		/// </summary>
		private void InitializeSounds()
		{
			bool musicMuted = _audioSystem.IsMute( AudioSystem.ECategory.Music );
			_audioSystem.SetVolume( AudioSystem.ECategory.Music, musicMuted ? 0 : 1, 0f );

			bool sfxMuted = _audioSystem.IsMute( AudioSystem.ECategory.SFX );
			_audioSystem.SetVolume( AudioSystem.ECategory.SFX, sfxMuted ? 0 : 1, 0f );

			_audioSystem.PlayRandomMusic();
		}
	}
}
