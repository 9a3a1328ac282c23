#region File Description
//-----------------------------------------------------------------------------
// Word lists for scrolling text
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// Supplies single random words for generated phrases from four fixed arrays.
    /// </summary>
    internal static class WordLists
    {
        /// <summary>
        /// Each read makes a new pick, using PhraseGenerator.GetRandomSelection with the array
        /// length, so two reads can return different words.
        /// </summary>
        public static string Adjective
        {
            // Drawn from the 16 adjectives.
            get { return Adjectives[PhraseGenerator.GetRandomSelection(Adjectives.Length)]; }
        }

        public static string Action
        {
            // Drawn from the 26 actions.
            get { return Actions[PhraseGenerator.GetRandomSelection(Actions.Length)]; }
        }

        public static string SingleAction
        {
            // Drawn from the 13 single actions, all of which also appear in Actions.
            get { return SingleActions[PhraseGenerator.GetRandomSelection(SingleActions.Length)]; }
        }

        public static string Noun
        {
            // Drawn from the 27 nouns.
            get { return Nouns[PhraseGenerator.GetRandomSelection(Nouns.Length)]; }
        }

        //A list of random game-themed adjectives.
        static string[] Adjectives = 
        { 
			"bad", 
			"best", 
			"destroyed", 
			"detected", 
			"eaten", 
			"galactic", 
			"good", 
			"hungry", 
			"impossible", 
			"invisible", 
			"magical",
			"nice", 
			"powerful", 
			"promoted", 
			"supreme", 
			"unbeatable" 
        };

        //A list of random game-themed actions.
        static string[] Actions = 
        { 
			"alert", 
			"appear", 
			"attack", 
			"beat", 
			"become", 
			"bite",
			"charge", 
			"conquer",
			"dance", 
			"destroy", 
			"develop", 
			"devour", 
			"fear",
			"fight", 
			"kill", 
			"like", 
			"meet", 
			"move", 
			"pop", 
			"prepare", 
			"push",
			"see", 
			"seek", 
			"shoot", 
			"take", 
			"watch"               
        };

        //A list of random game-themed single actions.
        static string[] SingleActions = 
        { 
			"appear", 
			"attack", 
			"bite",
			"charge", 
			"conquer", 
			"dance",
			"destroy", 
			"devour",
			"fight",
			"kill",
			"move",
			"pop",
			"shoot"               
        };

        //A list of random game-themed nouns.
        static string[] Nouns = 
        {
			"avenger",
            "button",
            "cadet",
            "captain",
			"chicken",
            "coin",
            "colonel",
            "defender",
            "door",
            "dust",
            "empire",
            "enemy",
            "flagship",
            "galaxy",
            "general",
            "intruder",
			"oven",
            "player",
            "pocket",
            "radar",
            "robot",
            "science",
            "ship",
            "space",
            "treasure",
            "war",
			"world"         
        };
    }
}
