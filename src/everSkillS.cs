/// <summary>
/// Weapon and skill settings. playershootSpeed (the factor on the weapon table's wait between shots)
/// and playerbulletSpeed change while the attack-speed button is active.
/// </summary>
public static class everSkillS
{
    #region 子弹
    public static float playerbulletSpeed = 10f;
    public static float playershootSpeed = 1f;
    public static float playerbulletSpeedSkill01 = 5f;
    public static float playershootSkill01 = 0.2f;
    public static float bulletdeadTime = 3f;
    public static float playerbulletPoisonSpeed = 8f;
    public static float bulletPoisondeadTime = 3f;
    public static float playershoot03LightSpeed = 0.5f;
    /// <summary>
    /// Degrees within which a turning hero counts as aimed.
    /// </summary>
    public static float Attackangle = 5f;
    #endregion

    #region 技能
    public static float Skill01timeS = 8f;
    public static float Skill01AtttimeS = 1f;
    public static float flameSize = 1f;
    public static float flameCDtime = 0.3f;
    public static float iceberg = 1f;
    public static float icebergTime = 2f;
    public static float blackholeSize = 1f;
    public static float Skillbullet05Size = 1f;
    public static float Skillbullet05shotCD = 0.3f;
    public static float Skillbullet05deadTime = 3f;
    public static float skillbullet05Speed = 5f;
    public static float chargeSpeed = 2.5f;
    public static float chargeTime = 3f;
    public static float chargeTimeEnd = 0.5f;
    /// <summary>
    /// Seconds of invincibility after a start or a revive.
    /// </summary>
    public static float wudiTime = 2f;
    #endregion
}
