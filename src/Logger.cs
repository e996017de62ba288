/*
 * Writes a per-session text log. Awake opens a file in Application.persistentDataPath named with
 * the version and the local date and time. Log writes a line, flushes it so it survives a crash,
 * and echoes it to the Unity console, and OnDestroy closes the file. Log and LogNewLevel use
 * log_file, so they must not be called before Awake has run.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class Logger : MonoBehaviour
{
	public string game_version;
	
	public StreamWriter log_file;

	public Logger()
	{
		game_version = "1.0";
	}

	public virtual void Awake()
    {
        DateTime TD_Date = DateTime.Now;
		
        string year = TD_Date.Year.ToString();
        string month = TD_Date.Month.ToString("00");
        string day = TD_Date.Day.ToString("00");
        string hour = TD_Date.Hour.ToString("00");
        string minute = TD_Date.Minute.ToString("00");
        string second = TD_Date.Second.ToString("00");
		
		Debug.Log(TD_Date);
        int random = UnityEngine.Random.Range(1, 1000);
		
        // The file name is built from two-digit date parts, so different times give different
        // names, e.g. 1:11:5 gives "011105" and 11:1:5 gives "110105".
        string path = ((Application.persistentDataPath + "/LogTD " + game_version + " " + year + month + day + " - " + hour + minute + second + ".txt"));
		// StreamWriter creates the file, or overwrites a file already at that path.
		log_file = new StreamWriter(path);
    }

    public virtual void OnDestroy()
    {
		log_file.Close();
    }
		
    public virtual void Update()
    {

    }

    public virtual void Log(string line)
    {
		log_file.WriteLine(line);
		log_file.Flush();
		Debug.Log(line);
    }

    public virtual void LogNewLevel(int level)
    {
		// Writes straight to the file without the console echo that Log adds.
		string line = "WAVE " + level + " START";
		log_file.WriteLine(line);
		log_file.Flush();
    }

    /// <summary>
    /// Prints each line of the given file to the console until ReadLine returns null at the end of
    /// the file.
    /// </summary>
    public virtual void ReadFile(string filepathIncludingFileName)
    {
        StreamReader inp_stm = File.OpenText(filepathIncludingFileName);

        string inp_ln = string.Empty;

        while (true)
        {
            inp_ln = inp_stm.ReadLine();
            if (inp_ln == null)
            {
                break;
            }

            Debug.Log("line=" + inp_ln);
        }

        inp_stm.Close();
    }
}
