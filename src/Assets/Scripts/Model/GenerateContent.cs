/*
 * Builds the built-in training content as one nested object graph: a Content holding six
 * challenges, each with fog settings, training variants, an ordered list of map sets (scene names
 * plus an optional minimap camera size) and an ordered list of blocks. Each block's rounds point
 * back into that challenge's map list by mapSetIndex. DefaultContent is the entry point. It writes
 * most rounds out literally and calls autoRounds only for the first challenge, where a block's
 * rounds are generated as map-set-by-param combinations. The other static helpers unpack a packed
 * colour, filter the controller's scene list by regular expression, and expand a format string
 * into numbered scene names. No state is kept between calls, and every call to DefaultContent
 * allocates new arrays.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Every member is static and the class declares no fields, so an instance carries nothing; the
/// content is reached through the class itself, as GenerateContent.DefaultContent().
/// </summary>
public class GenerateContent
{
    /// <summary>
    /// Returns a freshly allocated Content on each call, so a caller may change the result without
    /// affecting later calls. The rule the data keeps is that every mapSetIndex in a challenge's
    /// blocks is a valid index into that same challenge's maps array. The highest index used is 2
    /// of 3 for Distal, 3 of 4 for Map use and 8 of 9 for the other four challenges. Removing or
    /// reordering a map set therefore means rechecking every round that refers to it.
    /// </summary>
    public static Content DefaultContent()
    {
        // The challenges appear in the order Distal, Configuration, Map use, Navigation,
        // Orientation, Landmarks. Fields not named in an object initializer keep their defaults,
        // so the Navigation, Orientation and Landmarks map sets carry no minimapCameraSize, and
        // only Landmarks fills scrambles. Rounds written without param or mapMode likewise leave
        // those fields at their defaults.
        return new Content()
        {
            challenges = new Challenge[]
            {
                new Challenge()
                {
                    // The three map sets differ only in scene suffix (s, m, l) and camera size,
                    // which works out to 36, 38 and 40. Each block calls autoRounds(1, 3, p, p +
                    // 1, 1), which yields exactly three rounds, one per map set 0, 1 and 2, all
                    // carrying param p. For example, the first block gives (map 0, param 4), (map
                    // 1, param 4), (map 2, param 4). Across the nine blocks p runs 4, 3, 3, 2, 4,
                    // 3, 3, 2, 1. The mapSetCount argument of 3 must stay equal to maps.Length, or
                    // the generated rounds index past the array.
                    type = ChallengeType.AlloOrientationDistal,
                    trainingVariants = new TrainingVariant[] { TrainingVariant.AlloCentric },
                    name = "Distal",
                    fogColor = Color.white, fogNear = 0, fogFar = 300,
                    maps = new MapSet[]
                    {
                        new MapSet() { minimapCameraSize = 18*2, sceneNames = new string[] { "Allocentric_Distal_s" } },
                        new MapSet() { minimapCameraSize = 19*2, sceneNames = new string[] { "Allocentric_Distal_m" } },
                        new MapSet() { minimapCameraSize = 20*2, sceneNames = new string[] { "Allocentric_Distal_l" } },
                    },
                    blocks = new ChallengeBlock[]
                    {
                        new ChallengeBlock() { rounds = autoRounds(1, 3, 4, 5, 1) },
                        new ChallengeBlock() { rounds = autoRounds(1, 3, 3, 4, 1) },
                        new ChallengeBlock() { rounds = autoRounds(1, 3, 3, 4, 1) },
                        new ChallengeBlock() { rounds = autoRounds(1, 3, 2, 3, 1) },
                        new ChallengeBlock() { rounds = autoRounds(1, 3, 4, 5, 1) },
                        new ChallengeBlock() { rounds = autoRounds(1, 3, 3, 4, 1) },
                        new ChallengeBlock() { rounds = autoRounds(1, 3, 3, 4, 1) },
                        new ChallengeBlock() { rounds = autoRounds(1, 3, 2, 3, 1) },
                        new ChallengeBlock() { rounds = autoRounds(1, 3, 1, 2, 1) },
                    }
                },
                new Challenge()
                {
                    type = ChallengeType.AlloOrientationConfiguration,
                    name = "Configuration",
                    trainingVariants = new TrainingVariant[] { TrainingVariant.AlloCentric, TrainingVariant.NoLandMark },
                    fogColor = Color.white, fogNear = 30, fogFar = 100,
                    maps = new MapSet[]
                    {
                        new MapSet() { minimapCameraSize = 10*3, sceneNames = new string[] { "1,2,x,x,x,x,x,x,x" } },
                        new MapSet() { minimapCameraSize = 10*3, sceneNames = new string[] { "1,2,3,x,x,x,x,x,x" } },
                        new MapSet() { minimapCameraSize = 10*3, sceneNames = new string[] { "1,2,3,4,x,x,x,x,x" } },
                        new MapSet() { minimapCameraSize = 10*3, sceneNames = new string[] { "1,2,3,4,5,x,x,x,x" } },
                        new MapSet() { minimapCameraSize = 10*3, sceneNames = new string[] { "1,2,3,4,5,6,x,x,x" } },
                        new MapSet() { minimapCameraSize = 10*3, sceneNames = new string[] { "1,2,3,4,5,6,7,x,x" } },
                        new MapSet() { minimapCameraSize = 10*3, sceneNames = new string[] { "1,2,3,4,5,6,7,8,x" } },
                        new MapSet() { minimapCameraSize = 10*3, sceneNames = new string[] { "1,2,3,4,5,6,7,8,9" } },
                        new MapSet() { minimapCameraSize = 10*3, sceneNames = new string[] { "1,2,3,4,5,6,7,8,9" } },
                    },
                    blocks = new ChallengeBlock[]
                    {
                        new ChallengeBlock() {
                            // Block i repeats map set i three times, so the nine blocks step
                            // through the nine layout strings in order, and no round sets param.
                            // Each layout string has nine comma-separated slots, and the number of
                            // digit slots before the x slots grows by one per set, from two up to
                            // all nine. The eighth and ninth map sets hold the same string, so the
                            // last two blocks present the same layout. All nine sets share a
                            // camera size of 30.
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0 },
                                new ChallengeRound() { mapSetIndex = 0 },
                                new ChallengeRound() { mapSetIndex = 0 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 1 },
                                new ChallengeRound() { mapSetIndex = 1 },
                                new ChallengeRound() { mapSetIndex = 1 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 2 },
                                new ChallengeRound() { mapSetIndex = 2 },
                                new ChallengeRound() { mapSetIndex = 2 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 3 },
                                new ChallengeRound() { mapSetIndex = 3 },
                                new ChallengeRound() { mapSetIndex = 3 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 4 },
                                new ChallengeRound() { mapSetIndex = 4 },
                                new ChallengeRound() { mapSetIndex = 4 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 5 },
                                new ChallengeRound() { mapSetIndex = 5 },
                                new ChallengeRound() { mapSetIndex = 5 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 6 },
                                new ChallengeRound() { mapSetIndex = 6 },
                                new ChallengeRound() { mapSetIndex = 6 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 7 },
                                new ChallengeRound() { mapSetIndex = 7 },
                                new ChallengeRound() { mapSetIndex = 7 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 8 },
                                new ChallengeRound() { mapSetIndex = 8 },
                                new ChallengeRound() { mapSetIndex = 8 },
                            },
                        },
                    }
                },
                new Challenge()
                {
                    type = ChallengeType.AlloMap,
                    name = "Map use",
                    trainingVariants = new TrainingVariant[] { TrainingVariant.AlloCentric },
                    fogColor = Color.white, fogNear = 10, fogFar = 20,
                    maps = new MapSet[]
                    {
                        new MapSet() { minimapCameraSize = 28*2, sceneNames = new string[] { "Allocentric-Mapuse-3x3" } },
                        new MapSet() { minimapCameraSize = 81, sceneNames = new string[] { "Allocentric-Mapuse-4x4" } },
                        new MapSet() { minimapCameraSize = 49*2, sceneNames = new string[] { "Allocentric-Mapuse-5x5" } },
                        new MapSet() { minimapCameraSize = 63*2, sceneNames = new string[] { "Allocentric-Mapuse-6x6" } },
                    },
                    blocks = new ChallengeBlock[]
                    {
                        new ChallengeBlock() {
                            // In every round param equals the grid size in the scene name at
                            // mapSetIndex: index 0 is the 3x3 scene with param 3, up to index 3,
                            // the 6x6 scene with param 6. In other words, param = mapSetIndex + 3,
                            // and the two must be changed together. The nine blocks form three
                            // groups of three, one per MapMode in the order Splitscreen,
                            // SplitscreenHidePlayer, MinimapFirst. Inside each group the map
                            // indices rise as {0,0,1}, {0,1,2}, {1,2,3}, so difficulty climbs
                            // within a group and resets at the next mode.
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0, mapMode = MapMode.Splitscreen, param = 3 },
                                new ChallengeRound() { mapSetIndex = 0, mapMode = MapMode.Splitscreen, param = 3 },
                                new ChallengeRound() { mapSetIndex = 1, mapMode = MapMode.Splitscreen, param = 4 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0, mapMode = MapMode.Splitscreen, param = 3 },
                                new ChallengeRound() { mapSetIndex = 1, mapMode = MapMode.Splitscreen, param = 4 },
                                new ChallengeRound() { mapSetIndex = 2, mapMode = MapMode.Splitscreen, param = 5 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 1, mapMode = MapMode.Splitscreen, param = 4 },
                                new ChallengeRound() { mapSetIndex = 2, mapMode = MapMode.Splitscreen, param = 5 },
                                new ChallengeRound() { mapSetIndex = 3, mapMode = MapMode.Splitscreen, param = 6 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0, mapMode = MapMode.SplitscreenHidePlayer, param = 3 },
                                new ChallengeRound() { mapSetIndex = 0, mapMode = MapMode.SplitscreenHidePlayer, param = 3 },
                                new ChallengeRound() { mapSetIndex = 1, mapMode = MapMode.SplitscreenHidePlayer, param = 4 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0, mapMode = MapMode.SplitscreenHidePlayer, param = 3 },
                                new ChallengeRound() { mapSetIndex = 1, mapMode = MapMode.SplitscreenHidePlayer, param = 4 },
                                new ChallengeRound() { mapSetIndex = 2, mapMode = MapMode.SplitscreenHidePlayer, param = 5 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 1, mapMode = MapMode.SplitscreenHidePlayer, param = 4 },
                                new ChallengeRound() { mapSetIndex = 2, mapMode = MapMode.SplitscreenHidePlayer, param = 5 },
                                new ChallengeRound() { mapSetIndex = 3, mapMode = MapMode.SplitscreenHidePlayer, param = 6 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0, mapMode = MapMode.MinimapFirst, param = 3 },
                                new ChallengeRound() { mapSetIndex = 0, mapMode = MapMode.MinimapFirst, param = 3 },
                                new ChallengeRound() { mapSetIndex = 1, mapMode = MapMode.MinimapFirst, param = 4 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0, mapMode = MapMode.MinimapFirst, param = 3 },
                                new ChallengeRound() { mapSetIndex = 1, mapMode = MapMode.MinimapFirst, param = 4 },
                                new ChallengeRound() { mapSetIndex = 2, mapMode = MapMode.MinimapFirst, param = 5 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 1, mapMode = MapMode.MinimapFirst, param = 4 },
                                new ChallengeRound() { mapSetIndex = 2, mapMode = MapMode.MinimapFirst, param = 5 },
                                new ChallengeRound() { mapSetIndex = 3, mapMode = MapMode.MinimapFirst, param = 6 },
                            },
                        },
                    }
                },
                new Challenge()
                {
                    type = ChallengeType.EgoNavigation, 
                    name = "Navigation",
                    trainingVariants = new TrainingVariant[] { TrainingVariant.EgoCentric, TrainingVariant.NoLandMark },
                    fogColor = Color.white, fogNear = 10, fogFar = 30,
                    maps = new MapSet[]
                    {
                        new MapSet() { sceneNames = new string[] { "LL","LR","RL","RR" } },
                        new MapSet() { sceneNames = new string[] { "LLL","LLR","LRL","LRR","RLL","RLR","RRL","RRR" } },
                        new MapSet() { sceneNames = new string[] { "LLRL","LLRR","LRLL","LRLR","RLRL","RLRR","RRLL","RRLR" } },
                        new MapSet() { sceneNames = new string[] { "LLRRL","LLRRR","LRLLL","LRLLR","RLRRL","RLRRR","RRLLL","RRLLR" } },
                        new MapSet() { sceneNames = new string[] { "LLRRLL","LLRRLR","LLRRRL","LRLLRR","RLRRLL","RRLLLR","RRLLRL","RRLLRR" } },
                        new MapSet() { sceneNames = new string[] { "LRLLLRR","LRLLRRL","LRLLLRL","LRLLLRR","RLRRLLR","RLRRRLL","RLLRRLR","LRLLRRR" } },
                        new MapSet() { sceneNames = new string[] { "LLRRLRRR","LRLLRLRR","RRLLRRLR","RLRLLLRR","LRLRLLRR","RLRLRRLL","RRLRLRLL","LLRLRLRR" } },
                        new MapSet() { sceneNames = new string[] { "LLRRLRLRL","LRRLLRRRL","RRLLRLLRL","RLRLLRLRL","LRLRLRRLL","RLRLRLLRR","LLRRLRRLL","RRLLRLLRR" } },
                        new MapSet() { sceneNames = new string[] { "LRLRLLRLLR","LLRLRLRRLL","RLRLLRLRRL","RLLRLLLRLR","RRLRLRLLRR","RLRLRRLRRL","LRLRRLRLLR","LRLLRRLRLR" } },
                    },
                    blocks = new ChallengeBlock[]
                    {
                        new ChallengeBlock() {
                            // Each map set lists several scene names, four in set 0 and eight in
                            // each later set. Every name in set i is i + 2 letters long, from two
                            // letters in set 0 to ten in set 8. A round names only the set, not
                            // which of its scene names is loaded. As in Configuration, block i
                            // uses set i three times, so the sequence length grows by one letter
                            // per block.
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0 },
                                new ChallengeRound() { mapSetIndex = 0 },
                                new ChallengeRound() { mapSetIndex = 0 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 1 },
                                new ChallengeRound() { mapSetIndex = 1 },
                                new ChallengeRound() { mapSetIndex = 1 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 2 },
                                new ChallengeRound() { mapSetIndex = 2 },
                                new ChallengeRound() { mapSetIndex = 2 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 3 },
                                new ChallengeRound() { mapSetIndex = 3 },
                                new ChallengeRound() { mapSetIndex = 3 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 4 },
                                new ChallengeRound() { mapSetIndex = 4 },
                                new ChallengeRound() { mapSetIndex = 4 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 5 },
                                new ChallengeRound() { mapSetIndex = 5 },
                                new ChallengeRound() { mapSetIndex = 5 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 6 },
                                new ChallengeRound() { mapSetIndex = 6 },
                                new ChallengeRound() { mapSetIndex = 6 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 7 },
                                new ChallengeRound() { mapSetIndex = 7 },
                                new ChallengeRound() { mapSetIndex = 7 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 8 },
                                new ChallengeRound() { mapSetIndex = 8 },
                                new ChallengeRound() { mapSetIndex = 8 },
                            },
                        },
                    }
                },
                new Challenge()
                {
                    type = ChallengeType.EgoOrientation,
                    name = "Orientation",
                    trainingVariants = new TrainingVariant[] { TrainingVariant.EgoCentric, TrainingVariant.NoLandMark },
                    fogColor = Color.white, fogNear = 10, fogFar = 3000, // far just to cover ground out of map
                    maps = new MapSet[]
                    {
                        new MapSet() { sceneNames = new string[] { "=L0L0R0R0L0","=L0R0L0L0R0","=L0R0R0L0L0","=L0R0L0R0L0","=R0R0L0L0R0" } },
                        new MapSet() { sceneNames = new string[] { "=R0L0R0R0L0","=R0L0L0R0R0","=R0L0R0L0R0","=L0L0R0L0L0","=R0R0L0R0R0" } },
                        new MapSet() { sceneNames = new string[] { "=LR0RL0RR0LR0RL0","=RL0LR0LL0RL0LR0","=LL0RR0LR0RL0RL0","=RR0LL0RL0LR0LR0","=RR0LL0RL0LR0LL0" } },
                        new MapSet() { sceneNames = new string[] { "=LL0RR0LR0RL0RR0","=LR0LR0RL0LR0RL0","=RL0RL0LR0RL0LR0","=LR0LR0LL0RR0LL0","=RL0RL0RR0LL0RR0" } },
                        new MapSet() { sceneNames = new string[] { "=LRR0LRL0LLR0RLR0RLR0","=RLL0RLR0RRL0LRL0LRL0","=LRR0LRL0RLL0RLL0RLL0","=RLL0RLR0LRR0LRR0LRR0","=RRL0RRL0RRL0RLR0RLR0" } },
                        new MapSet() { sceneNames = new string[] { "=LLR0LLR0LLR0LRL0LRL0","=RRL0LRL0RLL0RLR0LLR0","=LLR0RLR0LRR0LRL0RRL0","=LLR0LLR0LLR0LRR0LLR0","=RRL0RRL0RRL0RLL0RRL0" } },
                        new MapSet() { sceneNames = new string[] { "=LRLR0RLRR0LRLL0RLLR0LRLL0","=RLRL0LRLL0RLRR0LRRL0RLRR0","=RLRL0LRLL0RLRL0RLLR0LRRL0","=LRLR0RLRR0LRLR0LRRL0RLLR0","=LLRL0LRRL0RLRL0LRLR0LLRR0","=RRLR0RLRL0LRLR0RLRL0RRLL0","=LRLR0LRLR0LLRR0LRRL0RLRL0","=RLRL0RLRL0RRLL0RLLR0LRLR0","=RLRL0LRLL0RLRL0RRLR0LRLR0","=LRLR0RLRR0LRLR0LLRL0RLRL0" } },
                        new MapSet() { sceneNames = new string[] { "=LRRLR0LLRRL0LRRLR0RLLRL0LRRLR0","=RLLRL0RRLLR0RLLRL0LRRLR0RLLRL0","=LLRLL0RLLRR0LLRLL0RLRRL0RLLRL0","=RRLRR0LRRLL0RRLRR0LRLLR0LRRLR0","=RLRRL0RLRRL0RRLLR0LLRLL0RRLRL0","=LRLLR0LRLLR0LLRRL0RRLRR0LLRLR0","=RRLRR0LRRLL0RRLRR0LLRRL0RRLLR0","=LLRLL0RLLRR0LLRLL0RRLLR0LLRRL0","=RLLRR0LRRLL0RLLRL0LRRLR0LLRLR0","=RLRRL0LRLLR0RLRRL0RRLLR0LRRLR0" } },
                        new MapSet() { sceneNames = new string[] { "=RRLRRL0RLRRLR0RLLRRL0RLRRLR0LLRRLR0","=LLRLLR0LRLLRL0LRRLLR0LRLLRL0RRLLRL0","=LRRLRR0LRLLRR0LRRLLR0RLRRLR0LLRLRL0","=RLLRLL0RLRRLL0RLLRRL0LRLLRL0RRLRLR0","=RLRLRR0LRRLLR0LLRLLR0RLLRLR0LLRRLL0","=LRLRLL0RLLRRL0RRLRRL0LRRLRL0RRLLRR0","=LRRLRR0LLRLLR0RLRRLR0RLLRRL0RLLRRL0","=RLLRLL0RRLRRL0LRLLRL0LRRLLR0LRRLLR0","=LRLLRL0LRRLLR0LLRRLL0RLRLRL0LRLRLR0","=RLRRLR0RLLRRL0RRLLRR0LRLRLR0RLRLRL0" } },
                    },
                    blocks = new ChallengeBlock[]
                    {
                        new ChallengeBlock() {
                            // Every scene name here begins with '=' and is made of five letter
                            // groups, each closed by '0'. The groups grow from one letter in sets
                            // 0–1 to two in sets 2–3, three in sets 4–5, four in set 6, five in
                            // set 7 and six in set 8. Sets 0 to 5 list five names each, and sets 6
                            // to 8 list ten. Block i again uses set i for three rounds.
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0 },
                                new ChallengeRound() { mapSetIndex = 0 },
                                new ChallengeRound() { mapSetIndex = 0 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 1 },
                                new ChallengeRound() { mapSetIndex = 1 },
                                new ChallengeRound() { mapSetIndex = 1 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 2 },
                                new ChallengeRound() { mapSetIndex = 2 },
                                new ChallengeRound() { mapSetIndex = 2 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 3 },
                                new ChallengeRound() { mapSetIndex = 3 },
                                new ChallengeRound() { mapSetIndex = 3 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 4 },
                                new ChallengeRound() { mapSetIndex = 4 },
                                new ChallengeRound() { mapSetIndex = 4 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 5 },
                                new ChallengeRound() { mapSetIndex = 5 },
                                new ChallengeRound() { mapSetIndex = 5 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 6 },
                                new ChallengeRound() { mapSetIndex = 6 },
                                new ChallengeRound() { mapSetIndex = 6 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 7 },
                                new ChallengeRound() { mapSetIndex = 7 },
                                new ChallengeRound() { mapSetIndex = 7 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 8 },
                                new ChallengeRound() { mapSetIndex = 8 },
                                new ChallengeRound() { mapSetIndex = 8 },
                            },
                        },
                    }
                },
                new Challenge()
                {
                    type = ChallengeType.EgoNavigationLandmarks,
                    name = "Landmarks",
                    trainingVariants = new TrainingVariant[] { TrainingVariant.EgoCentric },
                    fogColor = Color.white, fogNear = 10, fogFar = 30,
                    maps = new MapSet[]
                    {
                        new MapSet() { sceneNames = new string[] { "LL","RR","LR","RL" } },
                        new MapSet() { sceneNames = new string[] { "LLL","LLR","LRL","LRR","RLL","RLR","RRL","RRR" } },
                        new MapSet() { sceneNames = new string[] { "LLRL","LLRR","LRLL","LRLR","RLRL","RLRR","RRLL","RRLR" } },
                        new MapSet() { sceneNames = new string[] { "LLRRL","LLRRR","LRLLL","LRLLR","RLRRL","RLRRR","RRLLL","RRLLR" } },
                        new MapSet() { sceneNames = new string[] { "LLRRLL","LLRRLR","LLRRRL","LRLLRR","RLRRLL","RRLLLR","RRLLRL","RRLLRR" } },
                        new MapSet() { sceneNames = new string[] { "LRLLLRR","LRLLRRL","LRLLLRL","LRLLLRR","RLRRLLL","RLRRRLL","RLRRRLR","RLRLLRRL" } },
                        new MapSet() { sceneNames = new string[] { "LLRRLRRR","LRLLRLRR","RRLLRRLR","RLRLLLRR","LRLRLLRR","RLRLRRLL","RRLRLRLL","LLRLRLRR" } },
                        new MapSet() { sceneNames = new string[] { "LLRRLRLRL","LRRLLRRRL","RRLLRLLRL","RLRLLRLRL","LRLRLRRLL","RLRLRLLRR","LLRRLRRLL","RRLLRLLRR" } },
                        new MapSet() { sceneNames = new string[] { "LRLRLLRLLR","LLRLRLRRLL","RLRLLRLRRL","RLLRLLLRLR","RRLRLRLLRR","RLRLRRLRRL","RLLRLRRLRL","LRLLRRLRLR" } },
                    },
                    scrambles = new ScambleMap[]
                    {
                        new ScambleMap() { scramblesceneNames = new string[] { "LL","RR","RL","LR" } },
                        new ScambleMap() { scramblesceneNames = new string[] { "LLL","LRL","RLL","RLR","LRL","LRR","RLR","RRR" } },
                        new ScambleMap() { scramblesceneNames = new string[] { "LRLL","LRLR","LLRL","RLRL","LLRR","RRLR","LLRR","RLRR" } },
                        new ScambleMap() { scramblesceneNames = new string[] { "RLRLL","RLLRR","LLRLL","RLLRL","RLLRR","RRLRR","LRLRL","RLLRR" } },
                        new ScambleMap() { scramblesceneNames = new string[] { "LRLRLL","LRLLRR","RRLRL","LRRLRL","LRRLRL","LRLLRR","LRLRLR","LRRLRR" } },
                        new ScambleMap() { scramblesceneNames = new string[] { "LRRLRLL","RLLRLRL","LLRLRLL","LRRLLLR","LRRLLRL","LRLRRLR","LRRLRRR","LRLRRLLR" } },
                        new ScambleMap() { scramblesceneNames = new string[] { "RLRLRRLR","RLRLLRLR","RLRLRLRR","LLRRLLRR","LLRRLLRR","RRLLRLRL","LLRRLRLR","RLLRRLRL" } },
                        new ScambleMap() { scramblesceneNames = new string[] { "LRLRLLRLR","LLRRLRLRR","RLRLRLRLL","RRLRLLRLL","LRRLLRLLR","RRLRLLRRL","RLRLLRRLL","RRLRLRLLR" } },
                        new ScambleMap() { scramblesceneNames = new string[] { "LRLRLLLRLR","LRRLRLRLLL","RRLLRRLLRL","LLRLLRLRLR","RRLLRRLLRR","LRRLRLRLRR","LRLRRLRLRL","RLRLRLLRRL" } },
                    },
                    blocks = new ChallengeBlock[]
                    {
                        new ChallengeBlock() {
                            // The maps array follows the same shape as Navigation: four names in
                            // set 0, then eight per set. This challenge is the only one that also
                            // fills scrambles. It has nine ScambleMap entries, one per map set,
                            // and each lists as many strings as the map set at the same position
                            // (four, then eight). Keep the two arrays the same length and in the
                            // same order when editing either. Block i uses map set i for three
                            // rounds.
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 0 },
                                new ChallengeRound() { mapSetIndex = 0 },
                                new ChallengeRound() { mapSetIndex = 0 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 1 },
                                new ChallengeRound() { mapSetIndex = 1 },
                                new ChallengeRound() { mapSetIndex = 1 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 2 },
                                new ChallengeRound() { mapSetIndex = 2 },
                                new ChallengeRound() { mapSetIndex = 2 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 3 },
                                new ChallengeRound() { mapSetIndex = 3 },
                                new ChallengeRound() { mapSetIndex = 3 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 4 },
                                new ChallengeRound() { mapSetIndex = 4 },
                                new ChallengeRound() { mapSetIndex = 4 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 5 },
                                new ChallengeRound() { mapSetIndex = 5 },
                                new ChallengeRound() { mapSetIndex = 5 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 6 },
                                new ChallengeRound() { mapSetIndex = 6 },
                                new ChallengeRound() { mapSetIndex = 6 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 7 },
                                new ChallengeRound() { mapSetIndex = 7 },
                                new ChallengeRound() { mapSetIndex = 7 },
                            },
                        },
                        new ChallengeBlock() {
                            rounds = new ChallengeRound[] {
                                new ChallengeRound() { mapSetIndex = 8 },
                                new ChallengeRound() { mapSetIndex = 8 },
                                new ChallengeRound() { mapSetIndex = 8 },
                            },
                        },
                    }
                },
            },
        };
    }

    /// <summary>
    /// Unpacks a colour packed as 0xRRGGBBAA. Each byte is shifted down, masked with 0xff and
    /// divided by 255, which gives channel values in the range 0 to 1 for Unity's Color.
    /// </summary>
    static Color colorFromUint(uint rgba)
    {
        // Worked example: 0xFF8000FF gives red 255/255 = 1, green 128/255 ≈ 0.502, blue 0 and
        // alpha 1. Alpha sits in the lowest byte, so a value written as 0xRRGGBB without an alpha
        // byte is read as red 0, green RR, blue GG and alpha BB.
        return new Color(
            ((rgba >> 24) & 0xff) / 255.0f, 
            ((rgba >> 16) & 0xff) / 255.0f,
            ((rgba >> 8) & 0xff) / 255.0f, 
            ((rgba >> 0) & 0xff) / 255.0f);
    }

    /// <summary>
    /// Returns the names from App.controller.sceneList that match the given regular expression,
    /// keeping the scene list's order. The list is read at call time, so the result reflects
    /// whatever the controller holds then. When nothing matches, the result is an empty array
    /// rather than null.
    /// </summary>
    static string[] selectSceneNames(string regexp)
    {
        List<string> result = new List<string>();
        // The pattern is compiled once per call, before the loop. A malformed pattern makes the
        // Regex constructor throw ArgumentException, so no scanning happens.
        Regex re = new Regex(regexp);
        foreach (var n in App.controller.sceneList)
        {
            // IsMatch succeeds if the pattern matches anywhere in the name. For example, "Distal"
            // keeps "Allocentric_Distal_s", while "^Distal" keeps nothing from such names. Anchors
            // are needed to match whole names.
            if (re.IsMatch(n))
                result.Add(n);
        }
        // Converting to an array gives the caller its own copy, independent of the working list.
        return result.ToArray();
    }

    /// <summary>
    /// Expands a format string with two placeholders into count0 × count1 names, numbering both
    /// indices from 1. For example, ("Map_{0}_{1}", 2, 3) yields Map_1_1, Map_1_2, Map_1_3,
    /// Map_2_1, Map_2_2, Map_2_3.
    /// </summary>
    static string[] autoSceneNames(string format, int count0, int count1)
    {
        // The array is sized up front. If either count is zero the loops never run and an empty
        // array is returned.
        string[] array = new string[count0 * count1];
        // The slot i0 * count1 + i1 lays the names out with the second index varying fastest. In
        // the 2 × 3 example, i0 = 1 and i1 = 0 land at slot 3 as Map_2_1. The values passed to
        // string.Format are shifted to start at 1, while the slot index stays zero-based.
        for (int i0 = 0; i0 < count0; i0++)
            for (int i1 = 0; i1 < count1; i1++)
                array[i0 * count1 + i1] = string.Format(format, i0 + 1, i1 + 1);
        return array;
    }

    /// <summary>
    /// Generates rounds for every combination of map set and parameter value. Map sets 0 to
    /// mapSetCount - 1 form the outer loop, param values the middle loop, and repeat copies the
    /// inner loop. The result is ordered by map set first, then param, with copies kept next to
    /// each other. For example, autoRounds(2, 2, 1, 3, 1) gives
    /// (0,1),(0,1),(0,2),(0,2),(1,1),(1,1),(1,2),(1,2).
    /// </summary>
    static ChallengeRound[] autoRounds(int repeat, int mapSetCount, int paramFrom, int paramTo, int paramDelta)
    {
        List<ChallengeRound> list = new List<ChallengeRound>();
        // mapSetCount is the number of leading map sets used, so it must not exceed the
        // challenge's maps length. Zero produces an empty array.
        for (int imap = 0; imap < mapSetCount; imap++)
        {
            // paramTo is exclusive, and it must be reached exactly by stepping paramDelta from
            // paramFrom, because the loop stops only on equality. With (4, 5, 1) only 4 is
            // produced. A negative delta counts down, so (3, 0, -1) gives 3, 2, 1. If paramFrom
            // equals paramTo, no param values are produced for that map set.
            for (int iparam = paramFrom; iparam != paramTo; iparam += paramDelta)
            {
                // Identical copies are added back to back, so repeat 2 places each round twice in
                // a row. A repeat of zero leaves the list empty.
                for (int irepeat = 0; irepeat < repeat; irepeat++)
                {
                    // Only mapSetIndex and param are set, so mapMode stays at its default, which
                    // is why the Distal rounds carry no map mode.
                    list.Add(new ChallengeRound { mapSetIndex = imap, param = iparam });
                }
            }
        }
        // The number of rounds is mapSetCount × number of param values × repeat. Each Distal block
        // gives 3 × 1 × 1 = 3 rounds.
        return list.ToArray();
    }
}
