/*
 * Plays sound-effect playlists and forwards calls to child sound managers that are picked by type.
 * The non-generic methods act on this manager's own playlists, either by type or through a current
 * playlist chosen with SetPlayList. The generic methods search managers for the first entry whose
 * type is or derives from TSoundManager, and call the non-generic version on that entry only.
 */
using UnityEngine;

    public class SoundManager : MonoBehaviour {
        public AudioSource sfxSource;
        public SoundManager[] managers;
        public Playlist[] playlists;
        Playlist _currentPlayList;

        /// <summary>
        /// Does nothing until SetPlayList has picked a playlist.
        /// </summary>
        public void Play()
        {
            if (_currentPlayList == null)
                return;

            _currentPlayList.Play();
        }

        public void Play(PlaylistType type, bool oneShot = false)
        {
            for (int i = 0; i < playlists.Length; i++)
            {
                Playlist playlist = playlists[i];

                // Every playlist of that type plays.
                if (playlist.type == type)
                    playlist.Play(oneShot);
            }
        }

        public void PlayRandom(PlaylistType type, bool oneShot = false)
        {
            for (int i = 0; i < playlists.Length; i++)
            {
                Playlist playlist = playlists[i];

                if (playlist.type == type)
                    playlist.PlayRandom();
            }
        }
        /// <summary>
        /// Only the first matching manager is used; the return skips any later match.
        /// </summary>
        public void PlayRandom<TSoundManager>(PlaylistType type) where TSoundManager : SoundManager
        {
            for (int i = 0; i < managers.Length; i++)
            {
                SoundManager manager = managers[i];
                if (manager is TSoundManager)
                {
                    manager.PlayRandom(type);
                    return;
                }
            }
        }
        public void Play<TSoundManager>() where TSoundManager : SoundManager
        {
            for (int i = 0; i < managers.Length; i++)
            {
                SoundManager manager = managers[i];
                if (manager is TSoundManager)
                {
                    manager.Play();
                    return;
                }
            }
        }
        public void Play<TSoundManager>(PlaylistType type) where TSoundManager : SoundManager
        {
            for (int i = 0; i < managers.Length; i++)
            {
                SoundManager manager = managers[i];
                if (manager is TSoundManager)
                {
                    manager.Play(type);
                    return;
                }
            }
        }

        public void SetPlayList<TSoundManager>(PlaylistType type) where TSoundManager : SoundManager
        {
            for (int i = 0; i < managers.Length; i++)
            {
                SoundManager manager = managers[i];
                if (manager is TSoundManager)
                {
                    manager.SetPlayList(type);
                    return;
                }
            }
        }
        public void SetPlayList(PlaylistType type)
        {
            for (int i = 0; i < playlists.Length; i++)
            {
                Playlist playlist = playlists[i];
                
                // The loop has no break, so when several playlists share a type the last one
                // becomes current; with no match, the previous current playlist is kept.
                if (playlist.type == type)
                        _currentPlayList = playlist;
            }
        }
    }
