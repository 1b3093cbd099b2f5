/// <summary>
/// The bonus types, in the order of the bonuses pool (GameManager.PrepareBonuses)
/// </summary>
public enum BONUSES
{
    FIRE_BALL,
    GIANT_BALL,
    TESLA_BALL,
    SPEED_BALL,
    SHIP_SIZE,
    SHIP_BULLET_TIME,
    SHIP_SHIELD
}
