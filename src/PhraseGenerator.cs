#region File Description
//-----------------------------------------------------------------------------
// PhraseGenerator.cs
// 
// 
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// Builds spoken phrases as queues of word tokens for a caller to consume in order. Every word
    /// is followed by a separate "pause" token. GetPhrase picks one of nine fixed taunts,
    /// MakeNoSense strings together up to four random words, and MakePhrase fills one of ten
    /// sentence templates with entries from WordLists. All three draw on one shared Random through
    /// GetRandomSelection and Perchance, so results depend on call order but on no other state.
    /// </summary>
    public static class PhraseGenerator
    {
        #region Random Number Convenience Methods

        /// <summary>
        /// Created once when the class initialises and shared by every method here, so each call
        /// advances the same sequence.
        /// </summary>
        static Random rand = new Random();

        /// <summary>
        /// Returns a uniform index from 0 to length - 1. A length of 0 returns 0, and a negative
        /// length throws ArgumentOutOfRangeException.
        /// </summary>
        internal static int GetRandomSelection(int length)
        {
            return rand.Next(length);
        }

        /// <summary>
        /// True with the given percent chance. Next(100) yields 0..99, so Perchance(25) succeeds on
        /// 0..24, a percentage of 0 never succeeds, and 100 or more always does.
        /// </summary>
        internal static bool Perchance(int percentage)
        {
            return rand.Next(100) < percentage;
        }
        #endregion

        /// <summary>
        /// Returns one of nine canned taunts as a queue with a "pause" after every word. Cases 0, 1
        /// and 4 swap one word with even odds.
        /// </summary>
        public static Queue<string> GetPhrase()
        {
            Queue<string> eSpeak = new Queue<string>();

            // Next(9) gives 0..8, one value per case below, so the switch always matches and the
            // queue is never empty.
            int r = PhraseGenerator.GetRandomSelection(9);
            switch (r)
            {
                case 0:
                    {
                        // Both forms have eight tokens and differ only in the verb chosen below.
                        eSpeak.Enqueue("i");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("will");
                        eSpeak.Enqueue("pause");
                        if (PhraseGenerator.Perchance(50))
                            eSpeak.Enqueue("kill");
                        else
                            eSpeak.Enqueue("destroy");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("you");
                        eSpeak.Enqueue("pause");
                        break;
                    }
                case 1:
                    {
                        // Six tokens, with the closing adjective picked 50/50.
                        eSpeak.Enqueue("i");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("am");
                        eSpeak.Enqueue("pause");
                        if (PhraseGenerator.Perchance(50))
                            eSpeak.Enqueue("supreme");
                        else
                            eSpeak.Enqueue("powerful");
                        eSpeak.Enqueue("pause");
                        break;
                    }
                case 2:
                    {
                        // Ten tokens, and the only taunt here with no random choice besides which
                        // case is taken.
                        eSpeak.Enqueue("you");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("fight");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("like");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("a");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("chicken");
                        eSpeak.Enqueue("pause");
                        break;
                    }
                case 3:
                    {
                        eSpeak.Enqueue("intruder");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("alert");
                        eSpeak.Enqueue("pause");
                        break;
                    }
                case 4:
                    {
                        // A single laughing token chosen 50/50, followed by its pause.
                        if (PhraseGenerator.Perchance(50))
                            eSpeak.Enqueue("hahahaha");
                        else
                            eSpeak.Enqueue("hahahahu");

                        eSpeak.Enqueue("pause");

                        break;
                    }
                case 5:
                    {
                        eSpeak.Enqueue("meet");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("your");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("doom");
                        eSpeak.Enqueue("pause");
                        break;
                    }
                case 6:
                    {
                        eSpeak.Enqueue("fear");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("me");
                        eSpeak.Enqueue("pause");
                        break;
                    }
                case 7:
                    {
                        eSpeak.Enqueue("try");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("harder");
                        eSpeak.Enqueue("pause");
                        break;
                    }
                case 8:
                    {
                        eSpeak.Enqueue("no");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("survival");
                        eSpeak.Enqueue("pause");
                        break;
                    }
            }

            return eSpeak;
        }

        /// <summary>
        /// Strings together random WordLists entries with no grammar, each followed by a "pause"
        /// token.
        /// </summary>
        public static Queue<string> MakeNoSense()
        {
            Queue<string> eSpeak = new Queue<string>();

            // Yields 0..4 words, so the queue can be empty. For example, a phraseLength of 3 gives
            // six tokens.
            int phraseLength = GetRandomSelection(5);

            for (int i = 0; i < phraseLength; i++)
            {
                // Each word is a noun, adjective or action with equal chance, and the values 0..2
                // cover every case.
                int r = PhraseGenerator.GetRandomSelection(3);

                switch (r)
                {
                    case 0:
                        {
                            eSpeak.Enqueue(WordLists.Noun);
                            break;
                        }
                    case 1:
                        {
                            eSpeak.Enqueue(WordLists.Adjective);
                            break;
                        }
                    case 2:
                        {
                            eSpeak.Enqueue(WordLists.Action);
                            break;
                        }
                }

                // Added after every word whatever its class, so the token count is always twice
                // phraseLength.
                eSpeak.Enqueue("pause");
            }

            return eSpeak;
        }

        /// <summary>
        /// Fills one of ten sentence templates, as described on each case, with words from
        /// WordLists. Optional parts are rolled with Perchance, and each word, fixed or drawn, is
        /// followed by "pause".
        /// </summary>
        public static Queue<string> MakePhrase()
        {
            Queue<string> eSpeak = new Queue<string>();

            // Next(10) gives 0..9, matching the ten cases, and every case enqueues at least one
            // token, so the result is never empty.
            int phraseType = GetRandomSelection(10);

            switch (phraseType)
            {
                case 0: // The <Adj?> <N> is <very?> <Adj>
                    {
                        eSpeak.Enqueue("the");
                        eSpeak.Enqueue("pause");

                        // The leading adjective appears half the time, and "very" is only rolled
                        // inside that branch. So "the very <Adj> <N>" comes up in 0.5 x 0.25 =
                        // 12.5% of these phrases.
                        if (PhraseGenerator.Perchance(50)) 
                        {
                            if(PhraseGenerator.Perchance(25))
                            {
                                eSpeak.Enqueue("very");
                                eSpeak.Enqueue("pause");
                            }

                            eSpeak.Enqueue(WordLists.Adjective);
                            eSpeak.Enqueue("pause");
                        }
                        
                        eSpeak.Enqueue(WordLists.Noun);
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("is");
                        eSpeak.Enqueue("pause");

                        // This "very" is rolled independently of the one above, at 25%.
                        if (PhraseGenerator.Perchance(25))
                        {
                            eSpeak.Enqueue("very");
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Adjective);
                        eSpeak.Enqueue("pause");
                        
                        break;
                    }
                case 1: // The <Adj?> <N> will <Act?>
                    {
                        eSpeak.Enqueue("the");
                        eSpeak.Enqueue("pause");

                        // Same optional-adjective rule as case 0, again 12.5% for a leading
                        // "very".
                        if (PhraseGenerator.Perchance(50))
                        {
                            if (PhraseGenerator.Perchance(25))
                            {
                                eSpeak.Enqueue("very");
                                eSpeak.Enqueue("pause");
                            }

                            eSpeak.Enqueue(WordLists.Adjective);
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Noun);
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("will");
                        eSpeak.Enqueue("pause");
                        // Always speaks an entry from WordLists.SingleAction rather than
                        // WordLists.Action, and nothing follows it but the pause.
                        eSpeak.Enqueue(WordLists.SingleAction);
                        eSpeak.Enqueue("pause");

                        break;
                    }
                case 2: // The <Adj?> <N> will <Act> the <Adj?> <N>
                    {
                        eSpeak.Enqueue("the");
                        eSpeak.Enqueue("pause");

                        // The subject's adjective and "very" are rolled first, in the same way as
                        // cases 0 and 1.
                        if (PhraseGenerator.Perchance(50))
                        {
                            if (PhraseGenerator.Perchance(25))
                            {
                                eSpeak.Enqueue("very");
                                eSpeak.Enqueue("pause");
                            }

                            eSpeak.Enqueue(WordLists.Adjective);
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Noun);
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("will");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue(WordLists.Action);
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("the");
                        eSpeak.Enqueue("pause");

                        // The object noun gets its own independent adjective and "very" rolls, so
                        // the subject and object can differ in form.
                        if (PhraseGenerator.Perchance(50))
                        {
                            if (PhraseGenerator.Perchance(25))
                            {
                                eSpeak.Enqueue("very");
                                eSpeak.Enqueue("pause");
                            }

                            eSpeak.Enqueue(WordLists.Adjective);
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Noun);
                        eSpeak.Enqueue("pause");

                        break;
                    }
                case 3: // You will be <Adj>
                    {
                        eSpeak.Enqueue("you");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("will");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("be");
                        eSpeak.Enqueue("pause");

                        // 25% chance of "very" before the adjective.
                        if (PhraseGenerator.Perchance(25))
                        {
                            eSpeak.Enqueue("very");
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Adjective);
                        eSpeak.Enqueue("pause");

                        break;
                    }
                case 4: // I will <Act> you
                    {
                        eSpeak.Enqueue("i");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("will");
                        eSpeak.Enqueue("pause");
                        // Action slot, with the fixed "you" after it as its object.
                        eSpeak.Enqueue(WordLists.Action);
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("you");
                        eSpeak.Enqueue("pause");

                        break;
                    }
                case 5: // <dont?> <try to?> <Act> me you <Adj?> <N>
                    {
                        // Only the word is optional. The "pause" below is enqueued either way, so
                        // when "dont" is skipped the queue begins with a bare "pause".
                        if (PhraseGenerator.Perchance(50))
                            eSpeak.Enqueue("dont");

                        eSpeak.Enqueue("pause");

                        // "try to" is added with even odds, independently of "dont", giving four
                        // possible openings.
                        if (PhraseGenerator.Perchance(50))
                        {
                            eSpeak.Enqueue("try");
                            eSpeak.Enqueue("pause");
                            eSpeak.Enqueue("to");
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Action);
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("me");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("you");
                        eSpeak.Enqueue("pause");

                        // Two 50% rolls must both pass, so the adjective appears 25% of the time.
                        if (PhraseGenerator.Perchance(50) && PhraseGenerator.Perchance(50))
                        {
                            eSpeak.Enqueue(WordLists.Adjective);
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Noun);
                        eSpeak.Enqueue("pause");

                        break;
                    }
                case 6: // dont <Act> yourself
                    {
                        // A fixed six-token frame around one action.
                        eSpeak.Enqueue("dont");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue(WordLists.Action);
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("yourself");
                        eSpeak.Enqueue("pause");

                        break;
                    }
                case 7: // get the <Adj?> <N> from the <Adj?> <N>
                    {
                        eSpeak.Enqueue("get");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("the");
                        eSpeak.Enqueue("pause");

                        // Cases 7 and 8 give each noun a 50% adjective with no "very".
                        if (PhraseGenerator.Perchance(50))
                        {
                            eSpeak.Enqueue(WordLists.Adjective);
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Noun);
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("from");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("the");
                        eSpeak.Enqueue("pause");

                        // Rolled separately from the first, so either, both or neither noun may
                        // carry an adjective.
                        if (PhraseGenerator.Perchance(50))
                        {
                            eSpeak.Enqueue(WordLists.Adjective);
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Noun);
                        eSpeak.Enqueue("pause");

                        break;
                    }
                case 8: // take the <Adj?> <N> to the <Adj?> <N>
                    {
                        eSpeak.Enqueue("take");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("the");
                        eSpeak.Enqueue("pause");

                        // Same 50% adjective rule for the first noun as in case 7.
                        if (PhraseGenerator.Perchance(50))
                        {
                            eSpeak.Enqueue(WordLists.Adjective);
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Noun);
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("to");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("the");
                        eSpeak.Enqueue("pause");

                        // Independent of the roll above, as in case 7.
                        if (PhraseGenerator.Perchance(50))
                        {
                            eSpeak.Enqueue(WordLists.Adjective);
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Noun);
                        eSpeak.Enqueue("pause");

                        break;
                    }
                case 9: // I am <very?> <Adj>
                    {
                        eSpeak.Enqueue("i");
                        eSpeak.Enqueue("pause");
                        eSpeak.Enqueue("am");
                        eSpeak.Enqueue("pause");

                        // 25% chance of "very"; otherwise the phrase is just "i am <Adj>".
                        if (PhraseGenerator.Perchance(25))
                        {
                            eSpeak.Enqueue("very");
                            eSpeak.Enqueue("pause");
                        }

                        eSpeak.Enqueue(WordLists.Adjective);
                        eSpeak.Enqueue("pause");

                        break;
                    }
            }

            // A case 9 result without "very" holds six tokens: i, pause, am, pause, an adjective,
            // pause.
            return eSpeak;
        }
    }
}
