// Stand-in for the Unity engine's LayerMask (engine not shipped): a bit mask with a fixed table of layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's layer slots: Unity's built-in ones plus the game's own names at the numbers
        // the game's LayersEnum gives them.
        static readonly string[] s_Names = BuildNames();

        static string[] BuildNames()
        {
            string[] lNames = new string[32];
            lNames[0] = "Default";
            lNames[1] = "TransparentFX";
            lNames[2] = "Ignore Raycast";
            lNames[4] = "Water";
            lNames[5] = "UI";
            lNames[8] = "LockOn";
            lNames[9] = "Projectile";
            lNames[10] = "Track";
            lNames[11] = "Enemy";
            lNames[12] = "Boss";
            lNames[13] = "Paint";
            lNames[14] = "Triggers";
            lNames[15] = "Platforms";
            lNames[16] = "EnemyTrigger";
            lNames[17] = "EnemyProjectile";
            lNames[19] = "Cutscene";
            lNames[20] = "Player";
            lNames[21] = "PlayerCollect";
            lNames[23] = "Reserved";
            lNames[25] = "Ship";
            lNames[26] = "UIFore";
            lNames[27] = "Ao";
            lNames[28] = "Wind";
            lNames[29] = "FFSkybox";
            lNames[30] = "Avatar";
            lNames[31] = "WorldMap";
            return lNames;
        }

        int m_Mask;

        /// <summary>-1 for an unknown name, as Unity answers.</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_Names.Length; i++)
            {
                if (s_Names[i] != null && s_Names[i] == layerName)
                    return i;
            }
            return -1;
        }
    }
}
