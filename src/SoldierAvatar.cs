/*
 * Holds the references and data of one visual soldier avatar: serialized bones, slots, weapon
 * object and renderer, plus its class, genome and weapon. Awake caches the animation components
 * and detachable equipment and creates a foot-tracking child. BuildAvatar then stores class,
 * genome and state and hands the avatar to the genome assembler. The genome is kept both as a
 * runtime Genome and as a serializable GenomeData copy, from which it is rebuilt lazily.
 * Visibility can change at once or after a delay, and each tracked piece of equipment can be
 * dropped once.
 */
using System;
using System.Collections.Generic;

using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Components;
using Dranera.PocketTroopers.Common.Simulation;

using UnityEngine;

public sealed class SoldierAvatar : MonoBehaviour
{
    public const int FACE_MATERIAL_INDEX = 1;
    public const int BODY_MATERIAL_INDEX = 0;
    /// <summary>
    /// Fraction handed to the lower-point checker on FootsRoot, together with the soldier renderer.
    /// </summary>
    private const float RENDERER_SIZE_PERCENT = 0.8f;

    /// <summary>
    /// Head bone
    /// </summary>
    [SerializeField]
    private Transform headBone;

    /// <summary>
    /// Chest bone
    /// </summary>
    [SerializeField]
    private Transform chestBone;

    /// <summary>
    /// Palm bone
    /// </summary>
    [SerializeField]
    private Transform palmBone;

    [SerializeField]
    private Transform leftSlot;

    [SerializeField]
    private Transform rightSlot;

    [SerializeField]
    private Transform weaponObject;

    [SerializeField]
    private SkinnedMeshRenderer soldierRenderer;

    [SerializeField]
    private TeleportationInListener teleportationCurveListener;

    [SerializeField]
    private SoldierClass soldierClass = SoldierClass.Mercenary;

    /// <summary>
    /// Serialized form of the genome, hidden in the inspector; the Genome property rebuilds from it
    /// when the runtime field is empty.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private GenomeData genomeData = null;

    /// <summary>
    /// Private and without SerializeField, so Unity does not persist it; it is rebuilt from
    /// genomeData on first read.
    /// </summary>
    private Genome genome = null;
    
    /// <summary>
    /// Defaults to 1; CreateSoldierAvatar overwrites it with a blank's count for enemy and
    /// legendary soldiers.
    /// </summary>
    [SerializeField]
    private int gradientMapVariationsCount = 1;
    
    /// <summary>
    /// Filled in Awake. DropEquipment removes entries, so each tracked piece is returned at most
    /// once.
    /// </summary>
    private List<SoldierDetachableEquipment> detachableEquipment = null;

    /////////////////////////////////////////////////////////////////////
    // Properties

    public Transform HeadBone
    {
        get
        {
            return headBone;
        }

        set 
        { 
            headBone = value; 
        }
    }

    public Transform ChestBone
    {
        get
        {
            return chestBone;
        }

        set
        {
            chestBone = value;
        }
    }

    public Transform PalmBone
    {
        get
        {
            return palmBone;
        }

        set
        {
            palmBone = value;
        }
    }

    /// <summary>
    /// Set in Awake to the generated FootsRoot child; it stays null until Awake runs.
    /// </summary>
    public Transform FootsBone
    {
        get; private set;
    }

    public Transform LeftSlot
    {
        get { return leftSlot; }
        set { leftSlot = value; }
    }

    public Transform RightSlot
    {
        get { return rightSlot; }
        set { rightSlot = value; }
    }

    public WeaponName Weapon { get; private set; }

    public SoldierClass SoldierClass
    {
        get
        {
            return soldierClass;
        }

        set
        {
            soldierClass = value;
        }
    }

    public Genome Genome
    {
        get
        {
            // The first read builds the genome from genomeData, or an empty Genome if none was
            // serialized, and caches it.
            if (genome == null)
            {
                genome = (genomeData != null) ? genomeData.ToGenome() : new Genome();
            }

            return genome;
        }

        // Setting also writes the serializable copy, creating it if needed, so both forms stay in
        // step. Only body colour offset, hat id and race are carried over.
        private set
        {
            genome = value;

            if (genomeData == null)
            {
                genomeData = new GenomeData();
            }

            genomeData.UpdateData(genome);
        }
    }

    public AvatarState State { get; private set; }

    public TeleportationInListener TeleportationCurveListener
    {
        get { return teleportationCurveListener; }
    }

    public Transform WeaponObject
    {
        get
        {
            return weaponObject;
        }

        set
        {
            weaponObject = value;
        }
    }

    public SkinnedMeshRenderer SoldierRenderer
    {
        get
        {
            return soldierRenderer;
        }

        set
        {
            soldierRenderer = value;
        }
    }

    public MecanimAnimLibrary AnimLibrary { get; private set; }

    public BulletLauncher BulletLauncher { get; private set; }

    public IAttackEvents AttackEvents { get; private set; }

    public int GradientMapVariationsCount
    {
        get
        {
            return gradientMapVariationsCount;
        }

        set
        {
            gradientMapVariationsCount = value;
        }
    }

    /////////////////////////////////////////////////////////////////////
    // Implementation


    private void Awake()
    {
        AnimLibrary = GetComponent<MecanimAnimLibrary>();
        BulletLauncher = GetComponent<BulletLauncher>(); 
        // AttackEvents is the same MecanimAnimLibrary component, exposed through its IAttackEvents
        // interface.
        AttackEvents = GetComponent<MecanimAnimLibrary>();

        // Cached in Awake, so only equipment present in the hierarchy at that moment is tracked.
        this.detachableEquipment = CacheSoldierEquipment();
        InitializeFootsRoot();
    }

    /////////////////////////////////////////////////////////////////////
    // Interface

    /// <summary>Build soldier avatar.</summary>
    /// <param name="representingClass">Class the avatar represents.</param>
    /// <param name="soldierGenome">Parameters to create avatar representation.</param>
    /// <param name="state">specifies in what state visual avatar must be build.</param>
    public void BuildAvatar(SoldierClass representingClass, Genome soldierGenome, AvatarState state)
    {
        this.soldierClass = representingClass;
        // Goes through the private setter, which also refreshes genomeData. The assembler then
        // reads the same Genome back through the property.
        this.Genome = soldierGenome;
        this.State = state;

        AvatarGenomeAssembler.SetupAvatarGenome(this, Genome, state);
    }

    /// <summary>Initialize weapon representing by object.</summary>
    /// <param name="weapon">weapon of the avatar.</param>
    /// <seealso cref="BuildAvatar"/>
    public void InitializeWeapon(WeaponName weapon)
    {
        Weapon = weapon;
    }
    
    /// <summary>
    /// Set visibility for soldier avatar.
    /// </summary>
    /// <param name="isVisible">If is true, show, otherwise hide.</param>
    /// <param name="delay">Delay in seconds before the change.</param>
    public void SetVisible(bool isVisible, float delay = 0)
    {
        // Delays below Mathf.Epsilon, including zero and negative values, apply at once. Otherwise
        // Invoke calls the parameterless SetVisible or SetInvisible by name after the delay.
        // Example: SetVisible(false, 0.5f) hides the avatar half a second later.
        if (delay < Mathf.Epsilon)
        {
            if (isVisible)
            {
                SetVisible();
            }
            else
            {
                SetInvisible();
            }
        }
        else
        {
            Invoke(isVisible ? "SetVisible" : "SetInvisible", delay);
        }
    }

    /// <summary>Detach equipment from soldie</summary>
    /// <param name="type">Type of equipment to detach.</param>
    /// <returns>Reference to GameObject with detachable part.</returns>
    public SoldierDetachableEquipment DropEquipment(SoldierDetachableEquipmentType type)
    {
        // Returns the first tracked piece of the given type, or null when none is left, for
        // example on a second drop of the same type.
        SoldierDetachableEquipment equipment = this.detachableEquipment.Find(t => t.Type == type);
        if (equipment != null)
        {
            equipment.Detach();
            this.detachableEquipment.Remove(equipment);
        }

        return equipment;
    }

    /////////////////////////////////////////////////////////////////////
    // Implementation

    private List<SoldierDetachableEquipment> CacheSoldierEquipment()
    {
        // The default GetComponentsInChildren overload skips components on inactive objects, so
        // inactive equipment is not tracked.
        var find = GetComponentsInChildren<SoldierDetachableEquipment>();
        return new List<SoldierDetachableEquipment>(find);
    }

    private void SetVisible()
    {
        soldierRenderer.enabled = true;
        if (this.weaponObject != null && this.weaponObject.GetComponent<Renderer>() != null)
        {
            this.weaponObject.GetComponent<Renderer>().enabled = true;
            this.headBone.gameObject.SetActive(true);
        }
    }

    private void SetInvisible()
    {
        soldierRenderer.enabled = false;

        if (this.weaponObject != null && this.weaponObject.GetComponent<Renderer>() != null)
        {
            this.weaponObject.GetComponent<Renderer>().enabled = false;
            this.headBone.gameObject.SetActive(false);
        }
    }

    private void InitializeFootsRoot()
    {
        // A new child is created each time Awake runs. Its rotation is set to world identity after
        // parenting, and its checker is given the soldier renderer and the 0.8 fraction.
        GameObject footsRoot = new GameObject("FootsRoot");
        RendererLowerPointChecker checker = footsRoot.AddComponent<RendererLowerPointChecker>();

        FootsBone = footsRoot.transform;
        FootsBone.parent = gameObject.transform;
        FootsBone.rotation = Quaternion.identity;

        checker.Initialize(soldierRenderer, RENDERER_SIZE_PERCENT);
    }

    /////////////////////////////////////////////////////////////////////
    // Nested class

    [Serializable]
    public class GenomeData
    {
        public float BodyColorOffset;
        public int HatId;
        public Race Race;

        public void UpdateData(Genome genome)
        {
            // BodyColorOffset is narrowed to float by the cast, so precision beyond float is lost
            // in the serialized copy.
            this.BodyColorOffset = (float)genome.BodyColorOffset;
            this.HatId = genome.HatId;
            this.Race = genome.FaceIdentity.Race;
        }

        /// <summary>
        /// Reverses UpdateData for the three stored fields; every other genome field keeps the
        /// value a new Genome starts with.
        /// </summary>
        public Genome ToGenome()
        {
            Genome result = new Genome
            {
                BodyColorOffset = this.BodyColorOffset,
                HatId = this.HatId
            };

            result.FaceIdentity.Race = Race;

            return result;
        }
    }
}
