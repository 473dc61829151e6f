/*
 * Describes one mission goal (type, optional subtype, target count) and derives how it is
 * displayed: verb text, whether the icon and count show, the icon sprite and an icon scale. The
 * first construction loads every sprite from the "Mission_Icons_01" resource into static arrays
 * that all instances share. SetupParameters then fills the display fields from Type first and
 * SubType second, so subtype settings override type ones. Custom subtypes finally replace the
 * text. Sprites are looked up by exact name in the shared cache.
 */
using UnityEngine;
using System;

/// <summary>
/// Serializable lets Unity save these public fields with whatever object holds the definition.
/// </summary>
[Serializable]
public class MissionDefinition
{
    public MissionType Type;
    public MissionSubType SubType;
    public int Count;
    public bool ShowIcon;
    public bool ShowCount;
    public string Text;
    public Sprite Sprite;

    /// <summary>
    /// Starts from the constructor argument, but SetupParameters may replace it by type (1.3 for
    /// Defeat, 1.2 for Find) and again by subtype.
    /// </summary>
    public float IconScaleFactor = 1f;

    /// <summary>
    /// Shared by all instances. m_spriteNames[i] is the name of m_missionSprites[i], so both arrays
    /// have the same length and order.
    /// </summary>
    private static Sprite[] m_missionSprites;
    private static string[] m_spriteNames;

    public MissionDefinition(MissionType type, MissionSubType subType = MissionSubType.None, int count = 0, float iconScale = 1)
    {
        Type = type;
        SubType = subType;
        Count = count;
        IconScaleFactor = iconScale;

        // Loaded only on the first construction; later instances reuse the cache. If the resource
        // holds no sprites the arrays are empty, and every lookup logs an error and yields null.
        if (m_missionSprites == null)
        {
            m_missionSprites = Resources.LoadAll<Sprite>("Mission_Icons_01");
            m_spriteNames = new string[m_missionSprites.Length];
            for (int i = 0; i < m_spriteNames.Length; i++)
            {
                m_spriteNames[i] = m_missionSprites[i].name;
            }
        }

        // Runs after the cache exists, because GetSpriteFromArray reads m_spriteNames.
        SetupParameters();
    }

    /// <summary>
    /// Public, so it can be rerun after Type, SubType or Count change. It relies on the sprite
    /// cache that the constructor builds, and it overwrites Text, ShowIcon, ShowCount, Sprite and
    /// possibly IconScaleFactor.
    /// </summary>
    public void SetupParameters()
    {
        if (Type == MissionType.Collect)
        {
            Text = "收集";
            ShowIcon = true;
            ShowCount = true;
        }
        else if (Type == MissionType.Defeat)
        {
            Text = "击败";
            ShowIcon = true;
            ShowCount = false;
            IconScaleFactor = 1.3f;
        }
        else if (Type == MissionType.DefeatBoss)
        {
            Text = "击败";
            ShowIcon = false;
            ShowCount = false;
        }
        else if (Type == MissionType.Find)
        {
            Text = "寻找";
            ShowIcon = true;
            ShowCount = true;
            IconScaleFactor = 1.2f;
        }
        else if (Type == MissionType.Physics)
        {
            Text = "踢倒";
            ShowIcon = true;
            ShowCount = true;
        }
        else if (Type == MissionType.Dash)
        {
            Text = "冲刺";
            ShowIcon = true;
            ShowCount = true;
        }
        else if (Type == MissionType.Custom)
        {
            Text = "-";
            ShowIcon = false;
            ShowCount = false;
        }
        else
        {
            // For an unhandled type, Text and the show flags keep their previous values.
            Debug.LogError("Couldn't find Text Mission Parameter for " + Type);
        }

        // Checked after the type branch so it overrides it. For example, a Collect mission with
        // Count 0 shows its icon but no count.
        if (Count < 1)
            ShowCount = false;
            

        //exceptions
        if (SubType == MissionSubType.None)
        {
            // Several branches below also set IconScaleFactor, replacing the type-based value. For
            // example, Physics_WineBottle gives 1.4 whatever the type or constructor argument.
            Sprite = null;
        }

        // Collect sprites
        else if (SubType == MissionSubType.Collectible_SugarCube)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_SugarCube_01");
        }

        //Find sprites
        else if (SubType == MissionSubType.Find_Lollipop)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Lollipop_01");
            IconScaleFactor = 1.2f;
        }
        else if (SubType == MissionSubType.Find_Key)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Key_01");
        }

        // Object Physics sprites
        else if (SubType == MissionSubType.Physics_CoffeeCup)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_CoffeeCup_01");
        }
        else if (SubType == MissionSubType.Physics_SodaCan)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_SodaCan_01");
        }
        else if (SubType == MissionSubType.Physics_MilkCarton)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Milk_Carton_01");
        }
        else if (SubType == MissionSubType.Physics_PaperRoll)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Paper_Roll_01");
        }
        else if (SubType == MissionSubType.Physics_WineBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Wine_Bottle_01");
            IconScaleFactor = 1.4f;
        }
        else if (SubType == MissionSubType.Physics_GymBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Drinking_Bottle_01");
        }
        else if (SubType == MissionSubType.Physics_Football)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Football_01");
        }
        else if (SubType == MissionSubType.Physics_RubberBall)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_RubberBall_01");
        }
        else if (SubType == MissionSubType.Physics_BeerBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Beer_Bottle_01");
        }

        // Dash Object Sprites
        else if (SubType == MissionSubType.Dash_CoffeeCup)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_CoffeeCup_01"); 
        }
        else if (SubType == MissionSubType.Dash_WineBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Wine_Bottle_01");
            IconScaleFactor = 1.4f;
        }
        else if (SubType == MissionSubType.Dash_BeerBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Beer_Bottle_01");
        }

        // Defeat Object Sprites
        else if (SubType == MissionSubType.Defeat_Boss)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Boss_01");
            IconScaleFactor = 1.4f;
        }
        else if (SubType == MissionSubType.Defeat_PotChaser)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_PotChaser_01");
        }
        else if (SubType == MissionSubType.Defeat_Vacuum)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Vacuum_01");
        }
        else if (SubType == MissionSubType.Defeat_Toaster)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Toaster_01");
        }
        else if (SubType == MissionSubType.Defeat_LawnMover)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Lawn_Mower_01");
        }
        else if (SubType == MissionSubType.Defeat_TennisMachine)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Tennis_Machine_01");
        }
        else if (SubType == MissionSubType.Defeat_Chainsaw)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Chainsaw_01");
        }
        else if (SubType == MissionSubType.Defeat_LeafBlower)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_LeafBlower_01");
        }
        else if (SubType == MissionSubType.Defeat_Sprinkler)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Sprinkler_01");
        }
        else if (SubType == MissionSubType.Defeat_BikeWheel)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_BikeWheel_01");
        }
        else if(SubType == MissionSubType.Defeat_CarWheel)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Car_Wheel_01");
        }
        else if (SubType == MissionSubType.Defeat_Jackhammer)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Jackhammer_01");
        }
        else if (SubType == MissionSubType.Defeat_ConreteMixer)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Conrete_Mixer_01");
        }
        else if (Type != MissionType.Custom)
        {
            Debug.LogError("Couldn't find Sprite Mission Parameter for " + SubType);
        }

        // Custom text

        if (SubType == MissionSubType.Custom_CoolIron)
            Text = "给熨斗降温";
        if (SubType == MissionSubType.Custom_DryRoom)
            Text = "把房间弄干";
        if (SubType == MissionSubType.Custom_OpenGate)
            Text = "打开门";
        if (SubType == MissionSubType.Custom_ArmCatapult)
            Text = "吊臂的";
        if (SubType == MissionSubType.Custom_PressRemote)
            Text = "击打远方";
        if (SubType == MissionSubType.Custom_GrillTurnOn)
            Text = "点亮烧烤架";
        if (SubType == MissionSubType.Custom_LowerBridge)
            Text = "从桥上掉下去";
        if (SubType == MissionSubType.Custom_GrillTurnOff)
            Text = "熄灭烧烤架";
        if (SubType == MissionSubType.Custom_LaunchSeeSaw)
            Text = "发射跷跷板";
        if (SubType == MissionSubType.Custom_WalkOnTreadmill)
            Text = "使用跑步机";
        if (SubType == MissionSubType.Custom_BreakGlass)
            Text = "打破玻璃杯";
        if (SubType == MissionSubType.Custom_MakeBridge)
            Text = "造一座桥";
        if (SubType == MissionSubType.Custom_CarryShield)
            Text = "拿起盾牌";
        if (SubType == MissionSubType.Custom_AddWeight)
            Text = "增加重量";
        if (SubType == MissionSubType.Custom_LiftPile)
            Text = "抬桩";
    }

    static Sprite GetSpriteFromArray(string spriteName)
    {
        // Names must match exactly; Array.IndexOf returns -1 when absent.
        int spriteIndex = Array.IndexOf<string>(m_spriteNames, spriteName);
        Sprite returnSprite = spriteIndex >= 0 ? m_missionSprites[spriteIndex] : null;

        // Unity's bool conversion also treats a destroyed sprite as missing.
        if (returnSprite)
            return returnSprite;

        Debug.LogError("Couldn't find Sprite: " + spriteName);
        return null;
    }
}
