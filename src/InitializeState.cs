/*
 * Builds the player's avatar and skills when created. The constructor stops the body, instantiates
 * the avatar prefab at avatarPlacePoint as a child of the player, and wires the avatar's Animator
 * and AvatarInfo parts into the animation manager. It then initializes and disables all skills. It
 * ends by replacing _state with a PrestartState, so the very first UpdateState call already
 * returns that successor.
 */
using UnityEngine;

public class InitializeState : PlayerState
{
    private SkillsManager _skillsManager;

    public InitializeState(Player player)
    {
        _player = player;

        _playerTransform = player.transform;
        _pb = _playerTransform.GetComponent<CustomPlatformerBody>();
        _pb.SetConstantSpeed(0);

        _state = this;

        _player.avatar = Object.Instantiate(player.avatarPrefab, player.avatarPlacePoint.position, Quaternion.identity);
        _player.avatar.transform.parent = _playerTransform;

        _animationManager = _playerTransform.GetComponent<AvatarAnimationManager>();

        // The avatar must be instantiated first, because its Animator and AvatarInfo are read from
        // the fresh instance.
        _animationManager.animator = player.avatar.GetComponent<Animator>();

        _animationManager.InitHashIds();

        _animationManager.leftArm = player.avatar.GetComponent<AvatarInfo>().hookArm;
        _animationManager.projectile = player.avatar.GetComponent<AvatarInfo>().projectilePlace;
        _animationManager.avatarInfo = player.avatar.GetComponent<AvatarInfo>();
        
        _skillsManager = _player.skillsManager;
        // Skills are initialized before being disabled, so later states can enable individual
        // skills by type.
        _skillsManager.InitializeAll();
        _skillsManager.DisableAll();

        _state = new PrestartState(_player, _animationManager);
    }

    public override PlayerState UpdateState(Player player)
    {
        return _state;
    }

    private void Landing(Collider2D land)
    {
        Dispose();
        _state = new PrestartState(_player, _animationManager);
    }

    private void OnGrounded(bool value)
    {
        Dispose();
        _state = new PrestartState(_player, _animationManager);
    }

    protected override void Dispose()
    {
        _skillsManager.DisableSkill<BlockLanding>();
        _skillsManager.UnsubscribeFromTriggerBegin<BlockLanding>(Landing);
    }
}
