/// <summary>
/// Joystick and tilt (gravity) movement settings, read by move.
/// </summary>
public static class joy_Controller
{
    #region 摇杆
    /// <summary>
    /// A push shorter than this is raised to it (dead-zone boost).
    /// </summary>
    public static float joyffspeed = 0.5f;
    public static float taishou = 1f;
    #endregion

    #region 重力感应
    /// <summary>
    /// Seconds between heading updates in tilt mode.
    /// </summary>
    public static float rotationCDSpeed = 0.1f;
    /// <summary>
    /// Tilt components outside minAngle..maxAngle (in g) are ignored.
    /// </summary>
    public static float minAngle = 0.05f;
    public static float maxAngle = 0.8f;
    public static float siqu = 0.1f;
    public static float siquMove = 0.1f;
    public static float ffspeed = 0.3f;
    public static float ZhongliSpeed = 1.2f;
    #endregion
}
