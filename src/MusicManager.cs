/*
 * Plays music through one AudioSource and groups clips into typed playlists.
 * MusicManager.Play(item) switches musicSource to an item's track, and it checks the item's
 * isPlaying flag together with the clip so a track already playing is not restarted. Stop clears
 * that flag. Playlist keeps a current item that advances by item index, and it plays that item's
 * track on its own output source, either directly or through a temporary carrier object for
 * one-shots. PlayListItem is the serializable clip record they share.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
    public AudioClip music;
    public Playlist[] playlists;
    public AudioSource musicSource;
    public AudioSource sfxSource;
    Playlist _currentPlaylist;

    private void Start()
    {
        // Loading the default clip here is what lets the clip-null guards in Play and Stop pass
        // later.
        musicSource.clip = music;
    }
    void Update() { }

    public Playlist CurrentPlayList
    {
        get { return _currentPlaylist; }
        // Null assignments are ignored, so once set, the current playlist cannot be cleared
        // through this property.
        set { if (value != null) _currentPlaylist = value; }
    }

    public void Play()
    {
        if (!musicSource.isPlaying)
        {
            if (musicSource.clip != null)
                musicSource.Play();
        }
    }

    public void Play(PlaylistType type, bool oneShot = false)
    {
        for (int i = 0; i < playlists.Length; i++)
        {
            Playlist playlist = playlists[i];

            // Every playlist with a matching type plays, not just the first one.
            if (playlist.type == type)
                playlist.Play(oneShot);
        }
    }
    public void Play(PlayListItem item)
    {
        if (item != null)
        {
            // Nothing happens until musicSource holds some clip, such as the one set in Start.
            if (musicSource.clip != null)
            {
                // Restarts from time 0 when the track differs or the item is marked as stopped;
                // the same item, already flagged as playing, is left running.
                if (musicSource.clip != item.track || !item.isPlaying)
                {
                    musicSource.clip = item.track;
                    musicSource.time = 0;
                    musicSource.Play();
                    item.isPlaying = true;
                }
            }
        }
    }
    public void PlayCurrentPlayList()
    {
        if (CurrentPlayList != null)
        {
            // Advances before playing, so with nothing selected yet, the first call plays the item
            // whose index follows the index of items[0], if such an item exists.
            CurrentPlayList.SelectNextItem();
            Play(CurrentPlayList.CurrentItem);
        }
    }

    public void Stop()
    {
        if (musicSource.clip != null)
        {
            // Clearing the flag lets a later Play(item) restart the same track.
            if (CurrentPlayList != null && CurrentPlayList.CurrentItem != null)
                CurrentPlayList.CurrentItem.isPlaying = false;
            musicSource.Stop();
        }
    }
    public void PlayNextTrack(PlaylistType playlistType)
    {
        for (int i = 0; i < playlists.Length; i++)
        {
            Playlist playlist = playlists[i];

            if (playlist.type == playlistType)
            {
                playlist.SelectNextItem();
                Play(playlist.CurrentItem);
            }
        }
    }
}

[System.Serializable]
public class Playlist
{
    public PlaylistType type;
    public PlayListItem[] items;
    public AudioSource output;

    PlayListItem _currentItem;

    public void SelectNextItem()
    {
        if(CurrentItem != null)
        {
            PlayListItem nextItem = GetNextItemFrom(CurrentItem);

            if (nextItem != null)
                CurrentItem = nextItem;
        }
    }

    PlayListItem GetNextItemFrom(PlayListItem fromItem)
    {
        if (fromItem == null)
            return fromItem;

        if(items.Length > 0)
        {
            for (int i = 0; i < items.Length; i++)
            {
                PlayListItem item = items[i];
                // Matches on the index field, not on array position. Example: with indices 0, 1, 2
                // and current item 2, no item 3 exists, so the current item is returned and the
                // selection stays on the last track.
                if (item.index == fromItem.index + 1)
                    return item;
            }

            return fromItem;
        }
        
        // Reached only when items is empty.
        return null;
    }

    public PlayListItem CurrentItem
    {
        get
        {
            // With nothing selected, items[0] is returned but not stored. An empty array is
            // replaced by one blank item and null is returned, so the next read returns that blank
            // item.
            if (_currentItem == null)
            {
                if (items.Length > 0)
                    return items[0];
                else
                {
                    items = new PlayListItem[1];
                    items[0] = new PlayListItem();
                    return null;
                }
            }
            else
                return _currentItem;
        }
        set { if (value != null) _currentItem = value; }
    }

    public void Play(bool oneShot = false)
    {
        if (CurrentItem == null)
            return;

        output.clip = CurrentItem.track;

        if (oneShot)
        {
            // For a one-shot, the output and the track go to a DestroyAfterPlayback on a new,
            // unparented object placed at the output's position; output itself is not started
            // here.
            GameObject audioCarrier = new GameObject("Audio carrier");
            audioCarrier.transform.parent = null;
            audioCarrier.transform.position = output.transform.position;
            audioCarrier.AddComponent<DestroyAfterPlayback>();
            audioCarrier.GetComponent<DestroyAfterPlayback>().SetAudioSource = output;
            audioCarrier.GetComponent<DestroyAfterPlayback>().Init(output, CurrentItem.track);
        }
        else
            PlayCurrent();
    }

    public void PlayRandom()
    {
        if (CurrentItem == null)
            return;

        // Integer Random.Range excludes its upper bound, so every item can be picked, including
        // the current one.
        CurrentItem = items[Random.Range(0, items.Length)];

        output.clip = CurrentItem.track;
        PlayCurrent();
    }

    void PlayCurrent()
    {
        // A source that is already playing is not restarted.
        if (!output.isPlaying)
        {
            if (output.clip != null)
                output.Play();
        }
    }
}

[System.Serializable]
public class PlayListItem
{
    public int index;
    public PlaylistItemType type;
    public AudioClip track;
    public bool isPlaying;
}
