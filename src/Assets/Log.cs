/*
 * Shared static store that any script reads or writes without an instance; the Log fields match
 * the header columns CreateFile writes.
 */
using UnityEngine;

public class Log : MonoBehaviour
{
    public static string PPTname;
    /// <summary>
    /// Holds 0 or 1: GetPPname sets it to 1 on submit, and CreateFile resets it to 0 after opening
    /// the file.
    /// </summary>
    public static int allowedtoLog = 0;
    //Log the parameters  
    public static string LogDates;
    public static string LogTask;
    public static int LogRound;
    public static int LogBlock;
    public static string LogLevel;
    public static float LogTimetoEnd;
    public static int LogNrJunctions;
    public static int LogNrDeadendVisits;
    public static string LogNameVisitDeadEnd;
    public static string LogNameLMsatJunctions;
    public static float LogAVPointDev;
    public static string LogPointDevatX;
    public static float LogTraveld;
    public static float LogMinimalDist;
    public static int LogNRVisitRooms;
    public static int LogNRVisitMino;
    public static string LogMapDeatials;
    public static string LogVersion;
}
