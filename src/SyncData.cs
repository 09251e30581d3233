/*
 * Sync payload that pairs synced settings with a user ID and password.
 */
using UnityEngine;
using Newtonsoft.Json;

public class SyncData
{
    public SyncedData settings;
    public int userID;
    public string pass;
}
