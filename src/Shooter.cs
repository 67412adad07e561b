/*
 * Fires pooled bullets from src toward a point, which is the front transform unless one is given.
 * Shoot plays the shot sound, takes a bullet for bulletPrefab from PoolingSystem, triggers the
 * "fire" animation if that is on, places the bullet at src, and hands attack, speed, direction,
 * duration and target tags to Bullet.Shooted. SetSkin replaces bulletPrefab with the named skin,
 * so every later shot uses that prefab.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class Shooter : SerializedMonoBehaviour
{
    [Header("Prefab")]
    [SerializeField]
    bool useSkin = false;

    [SerializeField]
    AudioClip shootSound;

    [HideIf("useSkin", true)]
    public Bullet bulletPrefab;
     
    [ShowIf("useSkin", true), SerializeField]
    Dictionary<string, Bullet> bulletSkins;

    [Header("Animation")]
    [SerializeField]
    bool useShootAnimation = false;

    [ShowIf("useShootAnimation", true), SerializeField]
    Animator animator;

    [Header(" ------ Data ------ ")]
    [SerializeField]
    Transform src;
    [SerializeField]
    Transform front;
    [SerializeField]
    public float shootingSpeed;
    [SerializeField]
    float duration;

    [Header("Use Random Angle")]
    [SerializeField]
    bool useRandomAngle = false;

    [ShowIf("useRandomAngle", true), SerializeField]
    float angle;

    string skinName;
    bool isTargeting;

    public void SetSkin(string skin)
    {
        // An unknown skin name makes the dictionary indexer throw KeyNotFoundException.
        bulletPrefab = bulletSkins[skin];
    }

    public Bullet Shoot(Attack attack, TargetTags targetTags)
    {
        return Shoot(attack, targetTags, front.transform.position);
    }

    public Bullet Shoot(Attack attack, TargetTags targetTags, Vector3 dst)
    {
        if (shootSound != null)
            AudioManager.PlaySound(shootSound);
        var bullet = GetIdleBullet();

        if(useShootAnimation)
            animator.SetTrigger("fire");

        bullet.transform.position = src.transform.position;

        // The direction is not normalized, so its length equals the distance from src to dst.
        var direction = dst - src.position;

        if (useRandomAngle)
        {
            // Degrees become radians with 3.14 in place of pi, and the rotation is only about z,
            // so direction.z is dropped.
            float radian = Random.Range(-angle, angle) / 180f * 3.14f;
            float s = Mathf.Sin(radian);
            float c = Mathf.Cos(radian);

            // This is a standard 2D rotation, e.g. an angle of 90 turns (1, 0) into about (0, 1).
            float newX = direction.x * c - direction.y * s;
            float newY = direction.x * s + direction.y * c;
            direction = new Vector3(newX, newY);
        }

        bullet.Shooted(attack, shootingSpeed, direction, duration, targetTags);

        return bullet;
    }

    Bullet GetIdleBullet()
    {
        return PoolingSystem.GetPooledObject(bulletPrefab);
    }
}
