using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The scanner of the battle table in the command center: it shows one of the table's maps, and
/// sweeps it for a while before the mission buttons appear on it.
/// </summary>
public sealed class MapScanner : Singleton<MapScanner>
{
    [Serializable]
    private sealed class TableMap
    {
        [Tooltip("Map type the object shows.")]
        public BattleTableMapType type = BattleTableMapType.WorldMap;

        [Tooltip("Object of the map on the table.")]
        public GameObject mapObject;
    }

    [SerializeField]
    [Tooltip("Maps of the table.")]
    private TableMap[] maps = new TableMap[0];

    [SerializeField]
    [Tooltip("Object of the scanning beam, shown while a scan runs.")]
    private GameObject scanBeam;

    [SerializeField]
    [Tooltip("Seconds one scan takes.")]
    private float scanDuration = 1.5f;

    /// <summary>
    /// Raised when a scan has swept the whole map.
    /// </summary>
    public event Action ScanFinished;

    /// <summary>
    /// Gets a value indicating whether a scan runs.
    /// </summary>
    public bool IsScanning { get; private set; }

    /// <summary>
    /// Gets the map shown on the table.
    /// </summary>
    public BattleTableMapType CurrentMap { get; private set; }

    /// <summary>
    /// Shows the map of the type on the table and hides the others.
    /// </summary>
    /// <param name="mapType">The map to show.</param>
    public void SwitchMap(BattleTableMapType mapType)
    {
        this.CurrentMap = mapType;
        foreach (TableMap map in this.maps)
        {
            if (map != null && map.mapObject != null)
            {
                map.mapObject.SetActive(map.type == mapType);
            }
        }
    }

    /// <summary>
    /// Starts a scan of the shown map; a scan that runs goes on.
    /// </summary>
    public void StartScan()
    {
        if (this.IsScanning)
        {
            return;
        }

        this.IsScanning = true;
        this.SetBeamActive(true);
        StartCoroutine(this.Scan());
    }

    private IEnumerator Scan()
    {
        yield return new WaitForSeconds(this.scanDuration);

        this.IsScanning = false;
        this.SetBeamActive(false);

        Action handler = this.ScanFinished;
        if (handler != null)
        {
            handler();
        }
    }

    private void SetBeamActive(bool isActive)
    {
        if (this.scanBeam != null)
        {
            this.scanBeam.SetActive(isActive);
        }
    }
}
