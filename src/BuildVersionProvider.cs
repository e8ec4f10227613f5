/*
 * Component exposing a static build-version lookup callable without an instance.
 */
using UnityEngine;

public class BuildVersionProvider : MonoBehaviour
{
    public static string GetBuildVersion()
    {
        return string.Empty;
    }
}
