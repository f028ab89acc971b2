/// <summary>
/// Plain data classes that LitJson's JsonMapper fills by matching JSON keys to public field names.
/// cardbase holds the stats each card shares, each card class adds a levels array of levelbase
/// entries, and the *_level subclasses add extra per-card stats for level entries. A key fills a
/// field only when it is spelled exactly like the field, and private fields are not filled.
/// </summary>
public class cardbase
{
    public int hit_speed;//命中速度
    public int speed;
    public int deploy_time;
    public int range;
    public string target;
    public int cost;
    public int count;
    public string rarity;
    public string cardtype;
    public int sightrange;

}

/// <summary>
/// One entry of a card's per-level table, filled from each object inside that card's levels array.
/// </summary>
public class levelbase
{
    public int level;
    public int hitpoints;
    public int damage;
    public int damage_per_second;
    public int area_damage;
    public int crown_tower_damage;
}
//golem golemite
public class golem_level : levelbase
{
    public int[] golem_hitpoints;
    public int golem_damage;
    /// <summary>
    /// Private, so LitJson skips it and fills levelbase.damage_per_second from the key of that name.
    /// </summary>
    int damage_per_second;
    public int golem_death_damage;
    public int[] golemite_hitpoints;
    public int golemite_damage;
    public int golemite_damage_per_second;
    public int golemite_death_damage;
}
public class darkprince_level : levelbase
{
    public int[] shield_hitpoints;
    public int damage_with_ability;
}

public class prince_level : levelbase
{
    public int damage_with_ability;
}
//hog_rider
public class duration_level : levelbase
{
    public int duration;
}
public class witch_level : levelbase
{
    public int skeleton_level;
}
/// <summary>
/// The crown_tower_damage here is private in the same way, so the key fills levelbase's.
/// </summary>
public class poison_level : levelbase
{
    int crown_tower_damage;
}
public class hut_level : levelbase
{
    public int hut_level1;
}


public class archer : cardbase
{
    public levelbase[] levels;
}
public class baby_dragon : cardbase
{
    public int elixir_cost;
    public int summons;
    public levelbase[] levels;
}
public class barbarians : cardbase
{
    public int elixir_cost;
    public int summons;
    public levelbase[] levels;
}
/// <summary>
/// elixir_cost and summons are private, so JsonMapper leaves them at 0 even when the JSON has those
/// keys. baby_dragon and barbarians declare the same names public and do receive them.
/// </summary>
public class bomber : cardbase
{
    int elixir_cost;
    int summons;
    public levelbase[] levels;
}
public class knight : cardbase
{
    public levelbase[] levels;
}
public class royal_giant : cardbase
{
    public levelbase[] levels;
}
public class skeletons : cardbase
{
    int elixir_cost;
    int summons;
    public levelbase[] levels;
}
public class three_musketeers : cardbase
{
    public levelbase[] levels;
}

/// <summary>
/// The type behind the four democard fields in CardData. single and near are private, so JSON keys
/// with those names do not reach them.
/// </summary>
public class democard : cardbase
{
    int single;
    int near;
    public levelbase[] levels;
}
