/*
 * Keeps a cached copy of a remote game list in a local "moregame" folder, and downloads it again
 * only when the remote MD5 text differs from the cached one. Awake runs the setup once per app
 * run, guarded by the static initialized flag. The coroutine then sets the static HasGames.
 * MoreGameLoader polls HasGames before it reads the cached file through GetLocalGameList.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;

public class MoreGameChecker : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; until then GetLocalPath logs an error and returns null.
    /// </summary>
    private static string LocalPath;

    private static string gameListUrl = BrGlobals.MORE_GAME_URL;
    private static string gameListMd5Url = BrGlobals.MORE_GAME_MD5_URL;

    /// <summary>
    /// Static, so a checker in a later scene skips setup; that object is not kept across scene
    /// loads.
    /// </summary>
    static bool initialized = false;
    public static bool HasGames = false;


    void Awake()
    {
        if (!initialized)
        {
            initialized = true;
            HasGames = false;

            var path = Path.Combine(BrGlobals.GetLocalDataPath(), "moregame");
            if(!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            LocalPath = path;

            StartCoroutine(StartCheck());
            // Keeps this object alive across scene loads so the coroutine is not cut short.
            DontDestroyOnLoad (gameObject);
        }
    }

    public static string GetLocalPath()
    {
        if(LocalPath == null)
            Debug.LogError("You need use 'MoreGameChecker' to check first!" );
        return LocalPath;
    }

    /// <summary>
    /// The file name is the last segment of the list URL, so it matches the path StartCheck writes
    /// to.
    /// </summary>
    public static string GetLocalGameList()
    {
        return Path.Combine(GetLocalPath(), Path.GetFileName(gameListUrl));

    }

		IEnumerator StartCheck()
		{
        string localmd5 = string.Empty;

        var localGameListPath = Path.Combine(GetLocalPath(), Path.GetFileName(gameListUrl));
        bool localGameListExist = false;
        // With no cached list, the local MD5 stays empty, so any nonempty remote MD5 forces a
        // download.
        if(!File.Exists(localGameListPath))
        {
            localmd5 = string.Empty;
        }
        else
        {
            localGameListExist = true;
            var localmd5Path = Path.Combine(GetLocalPath(), Path.GetFileName(gameListMd5Url));
            if(File.Exists(localmd5Path))
            {
                localmd5 = File.ReadAllText(localmd5Path);
            }
            
        }


        WWW wwwMD5 = new WWW(gameListMd5Url);
        yield return wwwMD5;
        byte[] remoteMd5Bytes = null;
        if(string.IsNullOrEmpty(wwwMD5.error))
        {
            string remoteMd5 = wwwMD5.text;

            // Text comparison; matching checksums mean the cached list is current.
            if(localmd5.Equals(remoteMd5))
            {
                HasGames = true;
                Debug.Log("allreay the latest! No need to update!" );
                wwwMD5.Dispose();
                yield break;
            }

            // Raw bytes are kept and written beside the list only after the list itself downloads.
            remoteMd5Bytes = wwwMD5.bytes;

        }
        else
        {
            // A failed checksum request still lets a previously cached list be used.
            if(localGameListExist)
            {
                HasGames = true;
            }
            Debug.Log("check md5 failed: " + wwwMD5.error );
            wwwMD5.Dispose();
            yield break;
        }

        wwwMD5.Dispose();


        WWW wwwGameList = new WWW(gameListUrl);
        yield return wwwGameList;
        if(string.IsNullOrEmpty(wwwGameList.error))
        {
            File.WriteAllBytes(localGameListPath, wwwGameList.bytes);
            var localmd5Path = Path.Combine(GetLocalPath(), Path.GetFileName(gameListMd5Url));
            // The checksum is written after the list, so a stored MD5 follows a saved list.
            File.WriteAllBytes(localmd5Path, remoteMd5Bytes);
            HasGames = true;
            Debug.Log("MoreGame check done!" );
        }

        wwwGameList.Dispose();


        // If the list download failed, the older cached copy still counts as available.
        if(localGameListExist)
        {
            HasGames = true;
        }

		}


}
