/*
 * Fires a bullet and makes the camera ride along with it. The first camera target's transform, x
 * offset and horizontal smoothness are saved, then switched to the bullet with near-instant
 * following, and the owner is locked and made invincible. When the bullet is destroyed the loop
 * sound stops, and 0.4 seconds later the camera shakes, the saved settings are restored, and the
 * owner is unlocked and made vulnerable again.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using JetBrains.Annotations;
using UnityEngine;

public class Skill_JX_U : Skill_Shoot
{
    [SerializeField] [UsedImplicitly] private float smoothConvertingTime;

    private float originXOffset;
    private float originSmoothness;
    private Transform originCamTarget;

    protected override void Active(Attack attack, TargetTags targetTags)
    {
        PlayLoopSound();
        // Must run before the lines below, because it sets shootedBullet, which the camera switch
        // and the OnDestroy hook use.
        base.Active(attack, targetTags);

        // The original target, offset and smoothness are saved so they can be restored when the
        // bullet dies.
        originCamTarget = ProCamera2D.Instance.CameraTargets[0].TargetTransform;
        originXOffset = ProCamera2D.Instance.CameraTargets[0].TargetOffset.x;
        originSmoothness = ProCamera2D.Instance.HorizontalFollowSmoothness;
        
        // A near-zero smoothness keeps the camera's horizontal position almost locked to the
        // bullet.
        ProCamera2D.Instance.HorizontalFollowSmoothness = 0.01f;
        ProCamera2D.Instance.CameraTargets[0].TargetTransform = shootedBullet.transform;
        ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 0f;

        ((Champion)owner).Lock();
        owner.Invinsible(true, this);
        isActiving = true;
        shootedBullet.OnDestroy += OnDestroyBullet;        
    }

    private void OnDestroyBullet()
    {
        StopLoopSound();
        var action = new System.Action(() =>
        {
            ProCamera2DShake.Instance.Shake("Explosion(Large)");
            ProCamera2D.Instance.CameraTargets[0].TargetTransform = originCamTarget;
            ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = originXOffset;
            ProCamera2D.Instance.HorizontalFollowSmoothness = originSmoothness;
            // Unsubscribes so this handler does not run again for the same bullet.
            shootedBullet.OnDestroy -= OnDestroyBullet;
            ((Champion)owner).UnLock();
            owner.Invinsible(false, this);
        });

        isActiving = false;
        StartCoroutine(action.After(0.4f));
    }
}
