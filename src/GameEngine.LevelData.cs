/*
 * Builds the game's list of 31 levels in memory, one LevelStructure per level, each filled with a
 * number, a name, three data strings, lock and boss flags, a time limit and, for boss levels, a
 * boss name, then appended to levelData in level order. After the list is built, selectedLevel is
 * reset and IsLocked is cleared on the first HighestLevelAchieved entries, read from
 * gameSettingsData. When levelDebug is set, every level is unlocked. gameSettingsData must already
 * be loaded when this runs, because its value is read here. Entries are appended with no clearing
 * first, so a second call adds a second set of 31 levels.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
#endregion

namespace Every_Other_Shooter
{
    public partial class GameEngine : Microsoft.Xna.Framework.Game
    {
     

        /**
         * loads up the LevelStructure class with the level data as strings
         */
        void LoadLevelData()
        {
            //level 1
            LevelStructure l0 = new LevelStructure();
            // LevelNumber is 1-based and follows the order of the Add calls, so level n sits at
            // list position n - 1 (level 1 at index 0). The unlock loops at the end index by
            // position and rely on this, which holds only if levelData is empty when the method
            // starts.
            l0.LevelNumber = 1;
            // The @ verbatim prefix makes no difference to any name in this method, because none
            // of them contains a backslash or a doubled quote; each name is stored exactly as
            // written.
            l0.LevelName = @"SKIING WITH FORKS";

            // LevelData is written at indexes 0 to 2 without being created here, so LevelStructure
            // must already provide at least three slots, or these assignments throw. Each string
            // is a comma-separated list of entries, and each entry is a letter code followed by
            // three colon-separated integers, as in "MI:4:0:0".
            l0.LevelData[0] = "MI:4:0:0,PH:10:2:0,MA:2:4:10,DE:2:2:12,PH:10:2:18,DE:2:2:20,MA:2:6:25,CR:16:0:2,KY:5:0:2";
            // A level's three slots use the same codes in the same order and differ only in some
            // integers. Compared with slot 0, this slot changes PH:10 to PH:12 and MA:2:4 to
            // MA:2:6.
            l0.LevelData[1] = "MI:4:0:0,PH:12:2:0,MA:2:6:10,DE:2:2:12,PH:10:2:18,DE:2:2:20,MA:2:6:25,CR:16:0:2,KY:5:0:2";
            // Slot 2 raises the numbers again, for example MI:4 becomes MI:8 and PH:10 becomes
            // PH:15. Entries are not sorted by their last integer: CR and KY, with 2, come after
            // an entry with 25.
            l0.LevelData[2] = "MI:8:0:0,PH:15:2:0,MA:4:6:10,DE:4:2:12,PH:15:2:18,DE:4:2:20,MA:4:6:25,CR:16:0:2,KY:5:0:2";

            // Level 1 is the only level created unlocked, so even when HighestLevelAchieved is 0
            // and the progress loop does nothing, the list still has one unlocked entry.
            l0.IsLocked = false;
            l0.IsBossLevel = false;
            // TimeLimit is 45, 60 or 90 on ordinary levels and 240 on every boss level; level 31
            // gets no TimeLimit here.
            l0.TimeLimit = 45;
            // Add appends at the end, so this entry's index depends on how many Add calls ran
            // before it.
            levelData.Add(l0);


            // The variable suffixes run one below the level number (l1 holds level 2). The offset
            // changes later, after the variable named level28.
            LevelStructure l1 = new LevelStructure();
            l1.LevelNumber = 2;
            l1.LevelName = @"HORIZONTAL HOLD";
            
            // A code can have four letters (IMVL) and still follow the same code:int:int:int shape
            // as the two-letter codes.
            l1.LevelData[0] = "IMVL:1:4:0,MI:4:0:0,PH:12:2:0,SP:2:3:10,MA:2:6:12,HY:2:4:15,DE:2:2:16,FR:2:2:17,SP:2:3:20,DI:1:2:25,PH:12:2:30,MA:2:6:32,CR:16:0:2,KY:5:0:2";
            l1.LevelData[1] = "IMVL:1:4:0,MI:6:0:0,PH:14:2:0,SP:4:3:10,MA:2:6:12,HY:4:4:15,DE:4:2:16,FR:4:2:17,SP:4:3:20,DI:2:2:25,PH:12:2:30,MA:2:6:32,CR:16:0:2,KY:5:0:2";
            l1.LevelData[2] = "IMVL:1:4:0,MI:8:0:0,PH:18:2:0,SP:6:3:10,MA:4:6:12,HY:6:4:15,DE:6:2:16,FR:6:2:17,SP:6:3:20,DI:3:2:25,PH:17:2:30,MA:4:6:32,CR:16:0:2,KY:5:0:2";

            // Every level from 2 onward starts locked, and only the two loops at the end of this
            // method clear IsLocked.
            l1.IsLocked = true;
            l1.IsBossLevel = false;
            l1.TimeLimit = 45;
            levelData.Add(l1);


            LevelStructure l2 = new LevelStructure();
            l2.LevelNumber = 3;
            l2.LevelName = @"SEIZURE SALAD";

            // Several entries here share a last integer of 0 (MI, PH, DE, FR). This string also
            // ends with three SD entries, placed after the CR and KY pair.
            l2.LevelData[0] = "MI:4:0:0,PH:14:2:0,DE:2:2:0,FR:2:2:0,MA:2:6:10,SP:2:3:15,HY:4:4:20,DI:2:2:25,PH:14:2:30,CH:2:2:35,CR:16:0:2,KY:5:0:2,SD:1:0:2,SD:1:0:18,SD:1:0:33";
            l2.LevelData[1] = "MI:4:0:0,PH:16:2:0,DE:2:2:0,FR:2:2:0,MA:4:6:10,SP:2:3:15,HY:6:4:20,DI:2:2:25,PH:14:2:30,CH:2:2:35,CR:16:0:2,KY:5:0:2,SD:1:0:2,SD:1:0:18,SD:1:0:33";
            l2.LevelData[2] = "MI:6:0:0,PH:18:2:0,DE:4:2:0,FR:4:2:0,MA:4:6:10,SP:4:3:15,HY:8:4:20,DI:4:2:25,PH:19:2:30,CH:4:2:35,CR:16:0:2,KY:5:0:2,SD:1:0:2,SD:1:0:18,SD:1:0:33";

            l2.IsLocked = true;
            l2.IsBossLevel = false;
            l2.TimeLimit = 45;
            levelData.Add(l2);

            //level 4
            LevelStructure l3 = new LevelStructure();
            l3.LevelNumber = 4;
            l3.LevelName = @"CAT BOOTS";

            // Level 4 adds four SB entries whose last integers step by 15: 15, 30, 45, 60. Like
            // the other ordinary levels, it keeps the identical CR:16:0:2 and KY:5:0:2 entries.
            l3.LevelData[0] = "SP:2:3:0,FR:2:2:2,DI:2:2:10,MA:2:6:12,PH:16:2:20,HY:6:4:22,DE:2:2:25,PH:16:2:30,DI:2:2:35,HY:4:4:40,PH:16:2:50,MA:12:1:60,SB:1:0:15,SB:1:0:30,SB:1:0:45,SB:1:0:60,CR:16:0:2,KY:5:0:2";
            l3.LevelData[1] = "SP:4:3:0,FR:4:2:2,DI:2:2:10,MA:4:6:12,PH:18:2:20,HY:8:4:22,DE:4:2:25,PH:18:2:30,DI:2:2:35,HY:6:4:40,PH:18:2:50,MA:24:1:60,SB:1:0:15,SB:1:0:30,SB:1:0:45,SB:1:0:60,CR:16:0:2,KY:5:0:2";
            l3.LevelData[2] = "SP:6:3:0,FR:4:2:2,DI:2:2:10,MA:6:6:12,PH:20:2:20,HY:8:4:22,DE:6:2:25,PH:20:2:30,DI:2:2:35,HY:8:4:40,PH:20:2:50,MA:32:1:60,SB:1:0:15,SB:1:0:30,SB:1:0:45,SB:1:0:60,CR:16:0:2,KY:5:0:2";

            l3.IsLocked = true;
            l3.IsBossLevel = false;
            l3.TimeLimit = 60;
            levelData.Add(l3);

            //boss level
            LevelStructure l4 = new LevelStructure();
            l4.LevelNumber = 5;
            l4.LevelName = @"KORGULL THE EXTERMINATOR";

            // A boss string holds a single entry of the form code:1:n:0, where n rises from slot 0
            // to slot 2. Here n goes 1, 2, 3; the other bosses use 2, 3, 4 or 4, 5, 6.
            l4.LevelData[0] = "KG:1:1:0";
            l4.LevelData[1] = "KG:1:2:0";
            l4.LevelData[2] = "KG:1:3:0";

            l4.IsLocked = true;
            // Only boss levels set BossName. Ordinary levels never assign it, so on them it keeps
            // whatever value LevelStructure starts with.
            l4.IsBossLevel = true;
            l4.TimeLimit = 240;
            // BossName is a separate, shorter string from LevelName ("KORGULL" versus "KORGULL THE
            // EXTERMINATOR"), so code that shows the boss reads this field, not the level name.
            l4.BossName = "KORGULL";
            levelData.Add(l4);


            //level 6
            LevelStructure l5 = new LevelStructure();
            l5.LevelNumber = 6;
            l5.LevelName = @"MAZE OF TORMENT";

            // Level 6 uses the same entry layout as the earlier levels; between slots, the first
            // integers grow, for example CO:8, CO:10, CO:12 in the entry with last integer 5.
            l5.LevelData[0] = "MI:4:0:0,PH:18:2:0,CO:8:2:5,DE:2:2:10,FR:2:2:20,HY:2:4:22,SP:6:3:30,MA:2:6:35,DI:1:2:40,CO:14:4:45,CH:1:2:55,SB:1:0:10,CR:16:0:2,KY:5:0:2";
            l5.LevelData[1] = "MI:6:0:0,PH:20:2:0,CO:10:2:5,DE:4:2:10,FR:4:2:20,HY:4:4:22,SP:8:3:30,MA:4:6:35,DI:2:2:40,CO:16:4:45,CH:2:2:55,SB:1:0:10,CR:16:0:2,KY:5:0:2";
            l5.LevelData[2] = "MI:8:0:0,PH:22:2:0,CO:12:2:5,DE:6:2:10,FR:6:2:20,HY:6:4:22,SP:10:3:30,MA:6:6:35,DI:4:2:40,CO:18:4:45,CH:4:2:55,SB:1:0:10,CR:16:0:2,KY:5:0:2";

            l5.IsLocked = true;
            l5.IsBossLevel = false;
            l5.TimeLimit = 60;
            levelData.Add(l5);


            //level 7
            LevelStructure l6 = new LevelStructure();
            l6.LevelNumber = 7;
            l6.LevelName = @"INTO MY HYPERCUBE";

            // Level 7 has only HY entries plus the shared CR and KY pair. Along the string the
            // first integer climbs from 2 to 24, while the three slots differ only in the second
            // integer: 2, 4, 6.
            l6.LevelData[0] = "HY:2:2:0,HY:4:2:5,HY:6:2:10,HY:8:2:15,HY:10:2:20,HY:12:2:25,HY:14:2:30,HY:16:2:35,HY:18:2:40,HY:20:2:50,HY:22:2:55,HY:24:2:60,CR:16:0:2,KY:5:0:2";
            l6.LevelData[1] = "HY:2:4:0,HY:4:4:5,HY:6:4:10,HY:8:4:15,HY:10:4:20,HY:12:4:25,HY:14:4:30,HY:16:4:35,HY:18:4:40,HY:20:4:50,HY:22:4:55,HY:24:4:60,CR:16:0:2,KY:5:0:2";
            l6.LevelData[2] = "HY:2:6:0,HY:4:6:5,HY:6:6:10,HY:8:6:15,HY:10:6:20,HY:12:6:25,HY:14:6:30,HY:16:6:35,HY:18:6:40,HY:20:6:50,HY:22:6:55,HY:24:6:60,CR:16:0:2,KY:5:0:2";

            l6.IsLocked = true;
            l6.IsBossLevel = false;
            l6.TimeLimit = 60;
            levelData.Add(l6);


            //level 8
            LevelStructure l7 = new LevelStructure();
            l7.LevelNumber = 8;
            l7.LevelName = @"YAM JUICE";

            // Each string starts with the four-letter code IMHB, with the same 1:4:0 values in all
            // three slots. After it come mixed two-letter entries, including SB and SD.
            l7.LevelData[0] = "IMHB:1:4:0,CO:18:2:0,FR:4:2:10,CH:1:2:15,DE:4:2:20,PH:22:2:25,MA:2:6:30,CO:18:2:35,FR:2:2:40,HY:2:4:40,SB:1:0:10,SD:1:0:20,CR:16:0:2,KY:5:0:2";
            l7.LevelData[1] = "IMHB:1:4:0,CO:20:2:0,FR:6:2:10,CH:2:2:15,DE:6:2:20,PH:24:2:25,MA:4:6:30,CO:20:2:35,FR:4:2:40,HY:4:4:40,SB:1:0:10,SD:1:0:20,CR:16:0:2,KY:5:0:2";
            l7.LevelData[2] = "IMHB:1:4:0,CO:22:2:0,FR:8:2:10,CH:4:2:15,DE:8:2:20,PH:26:2:25,MA:6:6:30,CO:22:2:35,FR:6:2:40,HY:6:4:40,SB:1:0:10,SD:1:0:20,CR:16:0:2,KY:5:0:2";

            l7.IsLocked = true;
            l7.IsBossLevel = false;
            l7.TimeLimit = 45;
            levelData.Add(l7);


            //level 9
            LevelStructure l8 = new LevelStructure();
            l8.LevelNumber = 9;
            l8.LevelName = @"PORK BEEF";

            // Level 9 repeats an identical PH, CO, SP triple three times, at last integers 10-20,
            // 25-35 and 50-60. TimeLimit is raised to 90 on this level.
            l8.LevelData[0] = "MI:6:0:0,CH:1:2:5,PH:24:2:10,CO:24:2:15,SP:4:3:20,PH:24:2:25,CO:24:2:30,SP:4:3:35,FR:4:2:40,DI:2:2:45,PH:24:2:50,CO:24:2:55,SP:4:3:60,CR:16:0:2,KY:5:0:2";
            l8.LevelData[1] = "MI:8:0:0,CH:2:2:5,PH:26:2:10,CO:26:2:15,SP:6:3:20,PH:26:2:25,CO:26:2:30,SP:6:3:35,FR:6:2:40,DI:4:2:45,PH:26:2:50,CO:26:2:55,SP:6:3:60,CR:16:0:2,KY:5:0:2";
            l8.LevelData[2] = "MI:10:0:0,CH:4:2:5,PH:28:2:10,CO:28:2:15,SP:8:3:20,PH:28:2:25,CO:28:2:30,SP:8:3:35,FR:8:2:40,DI:6:2:45,PH:28:2:50,CO:28:2:55,SP:8:3:60,CR:16:0:2,KY:5:0:2";

            l8.IsLocked = true;
            l8.IsBossLevel = false;
            l8.TimeLimit = 90;
            levelData.Add(l8);

            //boss level 2
            LevelStructure l9 = new LevelStructure();
            l9.LevelNumber = 10;
            l9.LevelName = @"THE CRUSHINATOR";

            // Second boss entry: the TC code with n running 2, 3, 4 across the slots, in the same
            // single-entry layout as level 5.
            l9.LevelData[0] = "TC:1:2:0";
            l9.LevelData[1] = "TC:1:3:0";
            l9.LevelData[2] = "TC:1:4:0";

            l9.IsLocked = true;
            l9.IsBossLevel = true;
            l9.TimeLimit = 240;
            l9.BossName = "CRUSHINATOR";
            levelData.Add(l9);


            //level 11
            LevelStructure l10 = new LevelStructure();
            l10.LevelNumber = 11;
            l10.LevelName = @"CLEAR_JEYBUG";

            // Two four-letter entries, IMVL and IMHB, can appear together at the start of a
            // string, both with last integer 0.
            l10.LevelData[0] = "IMVL:1:4:0,IMHB:1:4:0,PH:26:2:0,CY:1:2:10,CO:22:2:15,DE:6:2:20,MA:4:6:25,CO:22:2:30,CY:1:2:35,CH:1:2:40,HY:6:8:45,SD:1:0:40,SB:1:0:30,CR:16:0:2,KY:5:0:2";
            l10.LevelData[1] = "IMVL:1:4:0,IMHB:1:4:0,PH:28:2:0,CY:2:2:10,CO:24:2:15,DE:8:2:20,MA:6:6:25,CO:24:2:30,CY:2:2:35,CH:2:2:40,HY:8:8:45,SD:1:0:40,SB:1:0:30,CR:16:0:2,KY:5:0:2";
            l10.LevelData[2] = "IMVL:1:4:0,IMHB:1:4:0,PH:30:2:0,CY:4:2:10,CO:26:2:15,DE:10:2:20,MA:8:6:25,CO:26:2:30,CY:4:2:35,CH:4:2:40,HY:10:8:45,SD:1:0:40,SB:1:0:30,CR:16:0:2,KY:5:0:2";

            l10.IsLocked = true;
            l10.IsBossLevel = false;
            l10.TimeLimit = 60;
            levelData.Add(l10);

            //level 12
            LevelStructure l11 = new LevelStructure();
            l11.LevelNumber = 12;
            l11.LevelName = @"WIN BACK YOUR HAIR";

            // Four different four-letter codes start this level. Their second integers differ per
            // code and per slot: IVLP goes 1, 2, 4 and IVRP goes 2, 4, 6.
            l11.LevelData[0] = "IVLP:1:1:0,IVRP:1:2:0,IHBP:1:1:0,IHTP:1:2:0,PH:26:2:10,FR:4:2:15,DI:2:2:20,CY:1:2:25,CO:24:2:30,HY:4:8:32,SP:10:3:35,PH:26:2:40,CY:1:2:45,CR:16:0:2,KY:5:0:2";
            l11.LevelData[1] = "IVLP:1:2:0,IVRP:1:4:0,IHBP:1:2:0,IHTP:1:4:0,PH:28:2:10,FR:6:2:15,DI:4:2:20,CY:2:2:25,CO:26:2:30,HY:6:8:32,SP:12:3:35,PH:28:2:40,CY:2:2:45,CR:16:0:2,KY:5:0:2";
            l11.LevelData[2] = "IVLP:1:4:0,IVRP:1:6:0,IHBP:1:4:0,IHTP:1:6:0,PH:30:2:10,FR:8:2:15,DI:6:2:20,CY:4:2:25,CO:28:2:30,HY:8:8:32,SP:14:3:35,PH:30:2:40,CY:4:2:45,CR:16:0:2,KY:5:0:2";

            l11.IsLocked = true;
            l11.IsBossLevel = false;
            l11.TimeLimit = 60;
            levelData.Add(l11);


            //level 13
            LevelStructure l12 = new LevelStructure();
            l12.LevelNumber = 13;
            l12.LevelName = @"JOCK EYE";

            l12.LevelData[0] = "IMVL:1:2:0,IMHB:1:2:0,IHTP:1:2:0,IVRP:1:2:0,MI:6:0:0,CY:2:2:10,PH:26:2:20,DE:6:2:25,MA:4:6:30,PH:26:4:35,CH:2:2:40,SB:1:0:10,SD:1:0:30,CR:16:0:2,KY:5:0:2";
            l12.LevelData[1] = "IMVL:1:4:0,IMHB:1:4:0,IHTP:1:4:0,IVRP:1:4:0,MI:8:0:0,CY:4:2:10,PH:28:2:20,DE:8:2:25,MA:6:6:30,PH:28:4:35,CH:4:2:40,SB:1:0:10,SD:1:0:30,CR:16:0:2,KY:5:0:2";
            l12.LevelData[2] = "IMVL:1:6:0,IMHB:1:6:0,IHTP:1:6:0,IVRP:1:6:0,MI:10:0:0,CY:6:2:10,PH:30:2:20,DE:10:2:25,MA:8:6:30,PH:30:4:35,CH:6:2:40,SB:1:0:10,SD:1:0:30,CR:16:0:2,KY:5:0:2";

            l12.IsLocked = true;
            l12.IsBossLevel = false;
            l12.TimeLimit = 60;
            levelData.Add(l12);

            //level 14
            LevelStructure l13 = new LevelStructure();
            l13.LevelNumber = 14;
            l13.LevelName = @"IT'S ALL ONE NACHO";

            // Level 14 has the longest ordinary strings in the method, with last integers reaching
            // 80, together with a TimeLimit of 90.
            l13.LevelData[0] = "MI:8:0:0,IHBP:1:4:0,IVRP:1:4:0,CO:26:4:10,DE:6:4:15,PH:26:4:20,HY:6:6:25,SP:6:6:27,CH:1:2:30,FR:6:2:35,DI:4:2:40,PH:26:4:45,MA:4:6:50,FR:6:2:55,DI:4:2:60,DE:6:4:65,CO:26:4:70,SP:6:6:75,CY:2:2:80,SB:1:0:40,SB:1:0:65,SD:1:0:25,CR:16:0:2,KY:5:0:2";
            l13.LevelData[1] = "MI:10:0:0,IHBP:1:6:0,IVRP:1:6:0,CO:28:4:10,DE:8:4:15,PH:28:4:20,HY:8:6:25,SP:8:6:27,CH:2:2:30,FR:8:2:35,DI:6:2:40,PH:28:4:45,MA:6:6:50,FR:8:2:55,DI:6:2:60,DE:8:4:65,CO:28:4:70,SP:8:6:75,CY:4:2:80,SB:1:0:40,SB:1:0:65,SD:1:0:25,CR:16:0:2,KY:5:0:2";
            l13.LevelData[2] = "MI:12:0:0,IHBP:1:8:0,IVRP:1:8:0,CO:30:4:10,DE:10:4:15,PH:30:4:20,HY:10:6:25,SP:10:6:27,CH:4:2:30,FR:10:2:35,DI:8:2:40,PH:30:4:45,MA:8:6:50,FR:10:2:55,DI:8:2:60,DE:10:4:65,CO:30:4:70,SP:10:6:75,CY:6:2:80,SB:1:0:40,SB:1:0:65,SD:1:0:25,CR:16:0:2,KY:5:0:2";

            l13.IsLocked = true;
            l13.IsBossLevel = false;
            l13.TimeLimit = 90;
            levelData.Add(l13);


            //level 15
            LevelStructure l14 = new LevelStructure();
            l14.LevelNumber = 15;
            l14.LevelName = @"VLAD THE IMPALER";

            // Third boss (VL), with n running 4, 5, 6, the highest boss values in this method.
            l14.LevelData[0] = "VL:1:4:0";
            l14.LevelData[1] = "VL:1:5:0";
            l14.LevelData[2] = "VL:1:6:0";

            l14.IsLocked = true;
            l14.IsBossLevel = true;
            l14.TimeLimit = 240;
            l14.BossName = "VLAD";
            levelData.Add(l14);


            //level 16
            LevelStructure l15 = new LevelStructure();
            l15.LevelNumber = 16;
            l15.LevelName = @"WELCOME TO THE EARTH";

            // Level 16 introduces PR entries. Its strings are shorter than those of nearby levels,
            // with last integers reaching only 35.
            l15.LevelData[0] = "HY:8:8:0,PR:6:4:10,PH:26:6:15,CY:2:4:20,SP:6:6:25,PR:6:4:30,CO:28:4:35,SB:1:0:10,CR:16:0:2,KY:5:0:2";
            l15.LevelData[1] = "HY:10:8:0,PR:8:4:10,PH:28:6:15,CY:4:4:20,SP:8:6:25,PR:8:4:30,CO:30:4:35,SB:1:0:10,CR:16:0:2,KY:5:0:2";
            l15.LevelData[2] = "HY:12:8:0,PR:10:4:10,PH:30:6:15,CY:6:4:20,SP:10:6:25,PR:10:4:30,CO:32:4:35,SB:1:0:10,CR:16:0:2,KY:5:0:2";

            l15.IsLocked = true;
            l15.IsBossLevel = false;
            l15.TimeLimit = 60;
            levelData.Add(l15);


            //level 17
            LevelStructure l16 = new LevelStructure();
            l16.LevelNumber = 17;
            l16.LevelName = @"1BDI";

            // Three entries (DE, CY and SD) share the last integer 35, so a shared value is
            // allowed, not an error.
            l16.LevelData[0] = "SP:8:6:0,PH:26:6:10,FR:8:2:15,PR:8:4:20,CO:30:4:30,DE:2:4:35,CY:2:4:35,SD:1:0:35,CH:4:2:40,SB:1:0:15,CR:16:0:2,KY:5:0:2";
            l16.LevelData[1] = "SP:10:6:0,PH:28:6:10,FR:10:2:15,PR:10:4:20,CO:32:4:30,DE:4:4:35,CY:4:4:35,SD:1:0:35,CH:6:2:40,SB:1:0:15,CR:16:0:2,KY:5:0:2";
            l16.LevelData[2] = "SP:12:6:0,PH:30:6:10,FR:12:2:15,PR:12:4:20,CO:34:4:30,DE:6:4:35,CY:6:4:35,SD:1:0:35,CH:8:2:40,SB:1:0:15,CR:16:0:2,KY:5:0:2";

            l16.IsLocked = true;
            l16.IsBossLevel = false;
            l16.TimeLimit = 60;
            levelData.Add(l16);


            //level 18
            LevelStructure l17 = new LevelStructure();
            l17.LevelNumber = 18;
            l17.LevelName = @"BANANA STICKERS";

            // IMHT differs from the other four-letter entries: its second integer changes between
            // slots (4, 6, 8) instead of staying at 4.
            l17.LevelData[0] = "IMHT:1:4:0,MI:10:0:0,DI:2:2:5,HY:6:4:10,MA:4:6:12,PH:26:6:15,PR:2:4:20,DE:2:4:20,FR:2:2:20,SB:1:0:20,SP:10:6:25,SD:1:0:25,CY:2:4:30,CO:32:4:35,CH:2:2:40,DI:6:2:45,CR:16:0:2,KY:5:0:2";
            l17.LevelData[1] = "IMHT:1:6:0,MI:12:0:0,DI:4:2:5,HY:8:4:10,MA:6:6:12,PH:28:6:15,PR:4:4:20,DE:4:4:20,FR:4:2:20,SB:1:0:20,SP:12:6:25,SD:1:0:25,CY:4:4:30,CO:34:4:35,CH:4:2:40,DI:8:2:45,CR:16:0:2,KY:5:0:2";
            l17.LevelData[2] = "IMHT:1:8:0,MI:14:0:0,DI:6:2:5,HY:10:4:10,MA:8:6:12,PH:30:6:15,PR:6:4:20,DE:6:4:20,FR:6:2:20,SB:1:0:20,SP:14:6:25,SD:1:0:25,CY:6:4:30,CO:36:4:35,CH:6:2:40,DI:10:2:45,CR:16:0:2,KY:5:0:2";

            l17.IsLocked = true;
            l17.IsBossLevel = false;
            l17.TimeLimit = 60;
            levelData.Add(l17);


            //level 19
            LevelStructure l18 = new LevelStructure();
            l18.LevelNumber = 19;
            l18.LevelName = @"EXPLOSIVO";

            // Level 19 alternates MI and MA entries every 10, from 0 to 90. The MA second integer
            // steps 2, 3, 4, 5, 6 along the string. SB and SD appear here as 1:1:1 and 1:1:2, not
            // in the 1:0:n form used earlier.
            l18.LevelData[0] = "MI:18:0:0,MA:4:2:10,MI:18:0:20,MA:4:3:30,MI:18:0:40,MA:4:4:50,MI:18:0:60,MA:4:5:70,MI:18:0:80,MA:4:6:90,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l18.LevelData[1] = "MI:20:0:0,MA:6:2:10,MI:20:0:20,MA:6:3:30,MI:20:0:40,MA:6:4:50,MI:20:0:60,MA:6:5:70,MI:20:0:80,MA:6:6:90,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l18.LevelData[2] = "MI:22:0:0,MA:8:2:10,MI:22:0:20,MA:8:3:30,MI:22:0:40,MA:8:4:50,MI:22:0:60,MA:8:5:70,MI:22:0:80,MA:8:6:90,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";

            l18.IsLocked = true;
            l18.IsBossLevel = false;
            l18.TimeLimit = 90;
            levelData.Add(l18);


            //boss level 4
            LevelStructure l19 = new LevelStructure();
            l19.LevelNumber = 20;
            l19.LevelName = @"THE JUGGERNAUT";

            // Fourth boss (JN), with n running 2, 3, 4.
            l19.LevelData[0] = "JN:1:2:0";
            l19.LevelData[1] = "JN:1:3:0";
            l19.LevelData[2] = "JN:1:4:0";

            l19.IsLocked = true;
            l19.IsBossLevel = true;
            l19.TimeLimit = 240;
            l19.BossName = "JUGGERNAUT";
            levelData.Add(l19);


            //level 21
            LevelStructure l20 = new LevelStructure();
            l20.LevelNumber = 21;
            l20.LevelName = @"FOR VERY BRIGHT KIDS";

            // The HA code first appears here. Its first integer in this level goes 1, 2, 4 across
            // the slots.
            l20.LevelData[0] = "IMVL:1:4:0,IMHB:1:4:0,IHTP:1:4:0,IVRP:1:4:0,PH:26:6:5,CO:30:4:10,PR:2:4:15,PH:26:6:20,MA:4:6:25,CO:30:4:30,DE:2:4:35,HA:1:2:40,CR:16:0:2,KY:5:0:2";
            l20.LevelData[1] = "IMVL:1:6:0,IMHB:1:6:0,IHTP:1:6:0,IVRP:1:6:0,PH:28:6:5,CO:32:4:10,PR:4:4:15,PH:28:6:20,MA:6:6:25,CO:32:4:30,DE:4:4:35,HA:2:2:40,CR:16:0:2,KY:5:0:2";
            l20.LevelData[2] = "IMVL:1:8:0,IMHB:1:8:0,IHTP:1:8:0,IVRP:1:8:0,PH:30:6:5,CO:34:4:10,PR:6:4:15,PH:30:6:20,MA:8:6:25,CO:34:4:30,DE:6:4:35,HA:4:2:40,CR:16:0:2,KY:5:0:2";

            l20.IsLocked = true;
            l20.IsBossLevel = false;
            l20.TimeLimit = 90;
            levelData.Add(l20);

            //level 22
            LevelStructure l21 = new LevelStructure();
            l21.LevelNumber = 22;
            l21.LevelName = @"EVERY VILLIAN IS LEMONS";

            // From this level on, several strings share the exact SB:1:1:1, SD:1:1:2, CR:16:0:2
            // and KY:5:0:2 endings.
            l21.LevelData[0] = "MI:18:0:0,SP:10:6:5,CO:30:4:10,PH:26:6:15,DE:2:4:20,FR:2:2:25,DI:2:2:30,MA:4:6:35,CY:2:4:40,PR:2:4:45,HY:8:8:50,CH:2:2:55,HA:1:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l21.LevelData[1] = "MI:20:0:0,SP:12:6:5,CO:32:4:10,PH:28:6:15,DE:4:4:20,FR:4:2:25,DI:4:2:30,MA:6:6:35,CY:4:4:40,PR:4:4:45,HY:10:8:50,CH:4:2:55,HA:2:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l21.LevelData[2] = "MI:22:0:0,SP:14:6:5,CO:34:4:10,PH:30:6:15,DE:6:4:20,FR:6:2:25,DI:6:2:30,MA:8:6:35,CY:6:4:40,PR:6:4:45,HY:12:8:50,CH:6:2:55,HA:4:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";

            l21.IsLocked = true;
            l21.IsBossLevel = false;
            l21.TimeLimit = 60;
            levelData.Add(l21);

            //level 23
            LevelStructure l22 = new LevelStructure();
            l22.LevelNumber = 23;
            l22.LevelName = @"DIFFERENT LENGTHS OF WIRE";

            l22.LevelData[0] = "IMVL:1:4:0,IMHB:1:4:0,PH:26:6:0,DE:4:4:5,DI:4:2:10,HA:2:2:15,FR:2:2:20,CO:30:4:25,MA:4:6:30,CH:2:2:35,PH:26:6:40,PR:2:4:45,DE:2:4:50,CY:2:4:55,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l22.LevelData[1] = "IMVL:1:6:0,IMHB:1:6:0,PH:28:6:0,DE:6:4:5,DI:6:2:10,HA:4:2:15,FR:4:2:20,CO:32:4:25,MA:6:6:30,CH:4:2:35,PH:28:6:40,PR:4:4:45,DE:4:4:50,CY:4:4:55,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l22.LevelData[2] = "IMVL:1:8:0,IMHB:1:8:0,PH:30:6:0,DE:8:4:5,DI:8:2:10,HA:6:2:15,FR:6:2:20,CO:34:4:25,MA:8:6:30,CH:6:2:35,PH:30:6:40,PR:6:4:45,DE:6:4:50,CY:6:4:55,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";

            l22.IsLocked = true;
            l22.IsBossLevel = false;
            l22.TimeLimit = 60;
            levelData.Add(l22);


            //level 24
            LevelStructure l23 = new LevelStructure();
            l23.LevelNumber = 24;
            l23.LevelName = @"HISSING GRITS";

            l23.LevelData[0] = "MI:18:0:0,CO:30:4:5,FR:2:2:10,CH:2:2:15,DE:4:4:20,CO:30:4:25,HY:8:8:30,CY:2:4:35,CO:30:4:40,MA:4:6:45,HA:2:2:50,CO:30:4:55,FR:2:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l23.LevelData[1] = "MI:20:0:0,CO:32:4:5,FR:4:2:10,CH:4:2:15,DE:6:4:20,CO:32:4:25,HY:10:8:30,CY:4:4:35,CO:32:4:40,MA:6:6:45,HA:4:2:50,CO:32:4:55,FR:4:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l23.LevelData[2] = "MI:22:0:0,CO:34:4:5,FR:6:2:10,CH:6:2:15,DE:8:4:20,CO:34:4:25,HY:12:8:30,CY:6:4:35,CO:34:4:40,MA:8:6:45,HA:6:2:50,CO:34:4:55,FR:6:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";

            l23.IsLocked = true;
            l23.IsBossLevel = false;
            l23.TimeLimit = 60;
            levelData.Add(l23);


            //boss level
            LevelStructure l24 = new LevelStructure();
            l24.LevelNumber = 25;
            l24.LevelName = @"ENTER PILEDRIVER";

            // Fifth boss (PD), with n running 1, 2, 3, the same as level 5.
            l24.LevelData[0] = "PD:1:1:0";
            l24.LevelData[1] = "PD:1:2:0";
            l24.LevelData[2] = "PD:1:3:0";

            l24.IsLocked = true;
            l24.IsBossLevel = true;
            l24.TimeLimit = 240;
            l24.BossName = "PILEDRIVER";
            levelData.Add(l24);

            //level 26
            LevelStructure l25 = new LevelStructure();
            l25.LevelNumber = 26;
            l25.LevelName = @"IS THIS ON EASY?";

            l25.LevelData[0] = "MI:20:0:0,HY:10:8:5,FR:6:2:10,PH:26:6:15,SP:12:6:20,DE:4:4:25,MA:4:5:30,DE:4:4:35,MA:4:6:40,PH:26:6:45,HA:2:2:50,CY:2:4:55,CH:4:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l25.LevelData[1] = "MI:22:0:0,HY:12:8:5,FR:8:2:10,PH:28:6:15,SP:14:6:20,DE:6:4:25,MA:6:5:30,DE:6:4:35,MA:6:6:40,PH:28:6:45,HA:4:2:50,CY:4:4:55,CH:6:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l25.LevelData[2] = "MI:24:0:0,HY:14:8:5,FR:10:2:10,PH:30:6:15,SP:16:6:20,DE:8:4:25,MA:8:5:30,DE:8:4:35,MA:8:6:40,PH:30:6:45,HA:6:2:50,CY:6:4:55,CH:8:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";

            l25.IsLocked = true;
            l25.IsBossLevel = false;
            l25.TimeLimit = 60;
            levelData.Add(l25);

            //level 27
            LevelStructure l26 = new LevelStructure();
            l26.LevelNumber = 27;
            l26.LevelName = @"BUILD YOUR WEAPONS";

            // Within each string, PH and HY entries share the last integer 45.
            l26.LevelData[0] = "IMHB:1:4:0,DI:4:2:5,FR:8:2:10,CY:2:4:15,HA:1:2:18,PH:26:6:25,CH:2:2:30,DE:2:4:32,PR:2:4:35,MA:2:6:40,CO:32:4:42,PH:6:6:45,HY:6:8:45,FR:4:2:50,SP:14:6:55,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l26.LevelData[1] = "IMHB:1:6:0,DI:6:2:5,FR:10:2:10,CY:4:4:15,HA:2:2:18,PH:28:6:25,CH:4:2:30,DE:4:4:32,PR:4:4:35,MA:4:6:40,CO:34:4:42,PH:8:6:45,HY:8:8:45,FR:6:2:50,SP:16:6:55,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l26.LevelData[2] = "IMHB:1:8:0,DI:8:2:5,FR:12:2:10,CY:6:4:15,HA:4:2:18,PH:30:6:25,CH:6:2:30,DE:6:4:32,PR:6:4:35,MA:6:6:40,CO:36:4:42,PH:10:6:45,HY:10:8:45,FR:8:2:50,SP:18:6:55,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";

            l26.IsLocked = true;
            l26.IsBossLevel = false;
            l26.TimeLimit = 60;
            levelData.Add(l26);


            //level 28
            LevelStructure level28 = new LevelStructure();
            // This variable is named after its level number. Because of that, the l-numbered
            // variables after it run two below their level numbers: l27 holds level 29 and l28
            // holds level 30.
            level28.LevelNumber = 28;
            level28.LevelName = @"TEMPLE OF OSTX";

            // Every entry in this level uses the PR code, apart from one HA entry and the SD, CR
            // and KY entries. It includes six PR:1:8 entries whose last integers are 30 through
            // 35, one apart.
            level28.LevelData[0] = "PR:1:4:0,PR:1:4:5,PR:2:4:8,PR:2:4:10,PR:4:4:12,PR:4:4:15,PR:6:4:18,PR:6:4:20,PR:8:4:22,PR:8:4:25,PR:1:8:30,PR:1:8:31,PR:1:8:32,PR:1:8:33,PR:1:8:34,PR:1:8:35,PR:18:8:40,HA:2:2:60,SD:1:1:1,CR:16:0:2,KY:5:0:2";
            level28.LevelData[1] = "PR:2:4:0,PR:2:4:5,PR:4:4:8,PR:4:4:10,PR:6:4:12,PR:6:4:15,PR:8:4:18,PR:8:4:20,PR:10:4:22,PR:10:4:25,PR:1:8:30,PR:1:8:31,PR:1:8:32,PR:1:8:33,PR:1:8:34,PR:1:8:35,PR:20:8:40,HA:4:2:60,SD:1:1:1,CR:16:0:2,KY:5:0:2";
            level28.LevelData[2] = "PR:4:4:0,PR:4:4:5,PR:6:4:8,PR:6:4:10,PR:8:4:12,PR:8:4:15,PR:10:4:18,PR:10:4:20,PR:12:4:22,PR:12:4:25,PR:2:8:30,PR:2:8:31,PR:2:8:32,PR:2:8:33,PR:2:8:34,PR:2:8:35,PR:22:8:40,HA:6:2:60,SD:1:1:1,CR:16:0:2,KY:5:0:2";

            level28.IsLocked = true;
            level28.IsBossLevel = false;
            level28.TimeLimit = 60;
            levelData.Add(level28);

            //level 29
            LevelStructure l27 = new LevelStructure();
            l27.LevelNumber = 29;
            l27.LevelName = @"TOBY AWAITS";

            // Level 29 combines the four-letter codes IMVL, IMHB, IHTP and IVRP with most of the
            // two-letter codes used elsewhere; in slot 2 the four-letter entries all become 1:8:0.
            l27.LevelData[0] = "IMVL:1:4:0,IMHB:1:4:0,IHTP:1:4:0,IVRP:1:4:0,MI:20:0:0,SP:12:6:5,CO:32:4:10,PH:32:6:15,DE:4:4:20,FR:4:2:25,DI:4:2:30,MA:4:6:35,CY:4:4:40,PR:4:4:45,HY:10:8:50,CH:4:2:55,HA:2:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l27.LevelData[1] = "IMVL:1:6:0,IMHB:1:6:0,IHTP:1:6:0,IVRP:1:6:0,MI:22:0:0,SP:14:6:5,CO:34:4:10,PH:34:6:15,DE:6:4:20,FR:6:2:25,DI:6:2:30,MA:6:6:35,CY:6:4:40,PR:6:4:45,HY:12:8:50,CH:6:2:55,HA:4:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";
            l27.LevelData[2] = "IMVL:1:8:0,IMHB:1:8:0,IHTP:1:8:0,IVRP:1:8:0,MI:24:0:0,SP:16:6:5,CO:36:4:10,PH:36:6:15,DE:8:4:20,FR:8:2:25,DI:8:2:30,MA:8:6:35,CY:8:4:40,PR:8:4:45,HY:14:8:50,CH:8:2:55,HA:6:2:60,SB:1:1:1,SD:1:1:2,CR:16:0:2,KY:5:0:2";

            l27.IsLocked = true;
            l27.IsBossLevel = false;
            l27.TimeLimit = 60;
            levelData.Add(l27);


            //boss level
            LevelStructure l28 = new LevelStructure();
            l28.LevelNumber = 30;
            l28.LevelName = @"WELCOME TO HELL";

            // Last boss (TB), with n running 2, 3, 4 and the BossName "TOBY".
            l28.LevelData[0] = "TB:1:2:0";
            l28.LevelData[1] = "TB:1:3:0";
            l28.LevelData[2] = "TB:1:4:0";

            l28.IsLocked = true;
            l28.IsBossLevel = true;
            l28.TimeLimit = 240;
            l28.BossName = "TOBY";
            levelData.Add(l28);


            //level 31
            LevelStructure l29 = new LevelStructure();
            // Level 31 gets no LevelData strings, no TimeLimit and no BossName here, so all of
            // them keep the values LevelStructure starts with.
            l29.LevelNumber = 31;
            l29.LevelName = @"ENDLESS APPROACH";

            l29.IsLocked = true;
            l29.IsBossLevel = false;
            // This is the 31st Add, so it lands at index 30, the last index that the debug loop's
            // bound of 31 reaches.
            levelData.Add(l29);


            // selectedLevel is set to 1 on every call, whatever was selected before and whatever
            // the unlock loops do next.
            selectedLevel = 1;

            //unlock all levels based on gamesettings
            for (int x = 0; x < gameSettingsData.HighestLevelAchieved; x++)
            {
                // Unlocks positions 0 to HighestLevelAchieved - 1. For example, a value of 3
                // clears IsLocked on indexes 0, 1 and 2, which are levels 1 to 3. The value must
                // not exceed the list's length (31 after one call), or the indexer throws. A value
                // of zero or less unlocks nothing beyond level 1.
                levelData[x].IsLocked = false;
            }

            // This check comes after the progress loop, so in debug mode it unlocks everything,
            // whatever the saved progress says.
            if (levelDebug)
            {
                // The bound is the literal 31, not levelData.Count. Adding or removing a level
                // above means this number must change too, or the loop either misses the new
                // levels or indexes past the end.
                for (int x = 0; x < 31; x++)
                {
                    // Only IsLocked changes here; nothing is written to gameSettingsData, so this
                    // debug unlock does not change the stored progress value.
                    levelData[x].IsLocked = false;
                }
            }
        }
    }
}
