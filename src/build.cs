/*
 * The distribute flag picks the app id, which sets the device resource folder; the editor uses
 * persistentDataPath instead.
 */
using UnityEngine;

public static class Build {
    public static bool distribute = true;
    public static string appId = distribute ? "obrarix.insane.dist" : "obrarix.insane.proto";
    public static string folder = Application.isEditor ? Application.persistentDataPath + "/Resources/" : "/data/data/" + appId + "/files/Resources/";
}
