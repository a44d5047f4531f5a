/*
 * Keeps the game's progress and result files in an Output folder under Application.dataPath. Awake
 * loads the six per-challenge best blocks from a comma-separated BlockProgress.txt into static
 * fields. UpDateBP replaces that file whole. WriteLogData appends one row to Results.csv. Each
 * write creates the folder first.
 */
using System.IO;
using UnityEngine;

public class DirectoryHandler : MonoBehaviour
{
    //best block reached per challenge, in ChallengeType order
    public static int BPelement1;
    public static int BPelement2;
    public static int BPelement3;
    public static int BPelement4;
    public static int BPelement5;
    public static int BPelement6;

    public static string WriteLogDataInput;

    static string OutputDirectory
    {
        get { return Application.dataPath + "/Output"; }
    }
    public static string BlockProgressFile
    {
        get { return OutputDirectory + "/BlockProgress.txt"; }
    }
    public static string ResultsFile
    {
        get { return OutputDirectory + "/Results.csv"; }
    }

    //read the block progress of the previous start back
    void Awake()
    {
        // A missing file, a short list or an entry that does not parse leaves that value at 0.
        // Entries after the sixth are ignored.
        int[] bp = new int[6];
        if (File.Exists(BlockProgressFile))
        {
            string[] parts = File.ReadAllText(BlockProgressFile).Trim().Split(',');
            for (int i = 0; i < parts.Length && i < bp.Length; i++)
            {
                int.TryParse(parts[i], out bp[i]);
            }
        }
        BPelement1 = bp[0];
        BPelement2 = bp[1];
        BPelement3 = bp[2];
        BPelement4 = bp[3];
        BPelement5 = bp[4];
        BPelement6 = bp[5];
    }

    public static void UpDateBP(string progress)
    {
        Directory.CreateDirectory(OutputDirectory);
        File.WriteAllText(BlockProgressFile, progress);
    }

    public static void WriteLogData(string line)
    {
        Directory.CreateDirectory(OutputDirectory);
        if (!File.Exists(ResultsFile))
        {
            // A new results file gets the ResultLog header line before its first row.
            File.WriteAllText(ResultsFile, ResultLog.GetCsvHeader() + "\n");
        }
        File.AppendAllText(ResultsFile, line + "\n");
    }
}
