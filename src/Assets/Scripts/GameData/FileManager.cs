/*
 * Reads, writes and deletes UTF-8 text files under Application.persistentDataPath, catching I/O
 * errors and logging them instead of throwing.
 */
using UnityEngine;
using System.IO;
using System.Text;


public class FileManager
{
    public static bool WriteFile(string FileName, string Text)
        {
            try
            {
                // File.Create truncates any existing file, so each write replaces the whole
                // content.
                using (FileStream fileStream = File.Create(Application.persistentDataPath + "//" + FileName))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
                    {
                        streamWriter.Write(Text);
                        streamWriter.Flush();
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                // Failures are logged and reported only through the false return.
                return false;
            }

            return true;
        }

    public static string ReadFile(string FileName)
    {
        string FilePath = Application.persistentDataPath + "//" + FileName;
        // A missing file and a read error both yield an empty string, so callers cannot tell
        // either from an empty file.
        if (!File.Exists(FilePath))
        {
            return string.Empty;
        }
        string Text = string.Empty;
        try
        {
            using (FileStream fileStream = File.Open(FilePath, FileMode.Open, FileAccess.Read))
            {
                // Encoding.UTF8 in WriteFile's writer adds a byte-order mark, which this reader
                // detects and drops.
                using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
                {
                    Text = streamReader.ReadToEnd();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            return string.Empty;
        }

        return Text;
    }

    public static void DeleteFile(string FileName)
    {
        string FilePath = Application.persistentDataPath + "/" + FileName;
        // Deleting an absent file is a silent no-op; other failures are only logged.
        if (!File.Exists(FilePath))
        {
            return;
        }
        try
        {
            File.Delete(FilePath);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }
}
