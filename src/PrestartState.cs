/*
 * Revives the avatar and holds the player still before a run starts, and plays a voice line
 * according to a counter stored in PlayerPrefs. It moves to PushOffState on a true interaction
 * signal or on a direct SwitchState call.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DataTransfer;


public class PrestartState : PlayerState
{
    public PrestartState(Player player, AvatarAnimationManager animationManager)
    {
        _state = this;
        _player = player;
        
        animationManager.Revive();
        animationManager.Idle();

        _pb = player.GetComponent<CustomPlatformerBody>();
        _pb.SetConstantSpeed(0);

        // Without autoInit no interaction handler is attached, so only SwitchState leaves this
        // state.
        if(player.autoInit)
        {
            DataTransfer.DataRouter.SubscribeTo(DataType.PlayerInterract, OnInterract);
        }

        PlayVoice();
    }

    private void PlayVoice()
    {
        // Because the counter persists across sessions, the pattern carries over between runs. At
        // 0, a line plays and the counter becomes 1. Values 1 and 2 just step up. At 3 or more, a
        // coin flip either plays a line and resets to 1, or resets to 0 silently so the next call
        // plays.
        int speechCount = PlayerPrefs.GetInt(Prefs.PLAYER_SPEECH_COUNT);

        if(speechCount == 0)
        {
            speechCount++;
            _player.sound.PlayRandom<VoiceSounds>(_player.AnimationManager.avatarInfo.playListType);
        }
        else if (speechCount > 2)
        {
            if(UnityEngine.Random.Range(0,2) != 0)
            {
                speechCount = 1;
                _player.sound.PlayRandom<VoiceSounds>(_player.AnimationManager.avatarInfo.playListType);
            }
            else
            {
                speechCount = 0;
            }
        }
        else
        {
            speechCount++;
        }

        PlayerPrefs.SetInt(Prefs.PLAYER_SPEECH_COUNT, speechCount);
    }

    private void OnInterract()
    {
        if(DataRouter.GetData<bool>(DataType.PlayerInterract))
        {
            Dispose();
            _state = new PushOffState(_player);
        }
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void SwitchState()
    {
        Dispose();
        _state = new PushOffState(_player);
    }

    public override PlayerState UpdateState(Player player)
    {
        return _state;
    }

    protected override void Dispose()
    {
        // The player is detached from any parent and the body woken before the push-off begins.
        _player.transform.parent = null;
        _pb.Sleep(false);

        DataTransfer.DataRouter.UnsubscribeFrom(DataType.PlayerInterract, OnInterract);
    }
}
