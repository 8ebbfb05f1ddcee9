/*
 * Runs a start-up check that every entry in the Sounds sound and music packs is non-null, tallying
 * passes and failures in static counters and logging a summary. It also converts points to a
 * counting speed.
 */
using UnityEngine;

public class LostShapesOrganizer {

    public static string[] NULL_BLOCKS = new string[] { "block1" };

    private static bool testOk = true;
    private static int testPositive = 0;
    private static int testNegative = 0;

    //============= INIT =============

    public LostShapesOrganizer()
    {
        
    }

    public static void InitializeSets()
    {
        // Resets the counters so that a repeated call starts from zero.
        preTest();

        finalizeTests();
    }

    //============= INIT =============

    public static float GetCountingSpeed(int points)
    {
        // Float division keeps halves, e.g. 5 points gives 2.5.
        return points / 2.0f;
    }

    //============= TEST =============

    public static void preTest()
    {
        testOk = true;
        testPositive = 0;
        testNegative = 0;
    }

    public static void finalizeTests()
    {
        for (int i = 0; i < Sounds.Get().soundsPack.Length; i ++)
        {
            testCheck(Sounds.Get().soundsPack[i] != null);
        }

        for (int i = 0; i < Sounds.Get().musicPack.Length; i++)
        {
            testCheck(Sounds.Get().musicPack[i] != null);
        }

        Debug.Log("Initialization[" + testPositive + "," + testNegative + "]: " + (testOk ? "Ok" : "Failed"));
    }

    //============= TEST =============

    public static void testCheck(bool newCondition)
    {
        // Once one check has failed, later passing checks are no longer counted, e.g. true, false,
        // true gives 1 positive and 1 negative.
        if (!testOk || !newCondition) //false && (x) is a bad trick because of argument calculation
        {
            if (!newCondition)
            {
                testNegative++;
                testOk = false;
            }
        }
        else
        {
            testPositive++;
        }
    }


    
}
