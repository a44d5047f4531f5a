/*
 * Creates a tab-separated results file for each participant in an Output folder under the data
 * path, then appends lines to it. Update polls Log.allowedtoLog, which GetPPname sets to 1. It
 * then builds the path, writes the header into an empty file and sets the flag back to 0, so this
 * runs once per submitted name. WriteLine relies on the path that Update stores here.
 */
using System.IO; 
using UnityEngine;


public class CreateFile : MonoBehaviour {

    public static string filename;
    public string FileName;
    private TextAsset asset;
    private StreamWriter writer;
	void Start () {
        Debug.Log("ready to Log");
    }

	void Update () {
		if (Log.allowedtoLog==1)
        {
            var writepptname = Log.PPTname.ToString();
            string thisexe = Application.dataPath;

            //MAKING THE DIRECTORY WITH A SPECIFIC NAME, OUTPUT IN THIS CASE

            //MAKING THE DIRECTORY 

            string direct = thisexe + "/Output";
            Directory.CreateDirectory(direct);
            filename = direct + "/Bsc17" + writepptname + ".txt";
            StreamWriter writer = new StreamWriter(File.Open(filename, FileMode.Append));
            // Append mode opens the file at its end and creates it if absent, so a length of zero
            // means a new file, and the header is written only once per participant name.
            if (writer.BaseStream.Length == 0)
                writer.WriteLine("PPT" + "\t" + "Date" + "\t" + "Task" + "\t" + "Round" + "\t" + "Block" + "\t" + "Level" + "\t" + "TimetoEnd" + "\t" + "NRDeadEndsVisit" + "\t" + "NRJunctions" + "\t" + "NamesofDeadEndsVisited" + "\t" + "NamesofLMsatJunctions" + "\t" + "AVpointingDev" + "\t" + "DevatPointingX" + "\t" + "DistTravelled" + "\t" + "MinimalDist" + "\t" + "NRroomsVis" + "\t" +"NRMinosVis" + "\t" + "MapDetails" + "\n");

                writer.Close();
                Debug.Log("enkele log");
              Log.allowedtoLog = 0;
        }

    }
    public static void WriteLine(string writethis)
    {
        StreamWriter writelogger = new StreamWriter(File.Open(filename, FileMode.Append));
        writelogger.WriteLine(writethis);
        writelogger.Flush();
        writelogger.Close();
    }
}
