/*
 * Applies a soldier's genome to its avatar's renderer materials and head bone. SetupAvatarGenome
 * picks the path. Ordinary soldiers (neither enemy nor legendary) get a new face material cut from
 * a per-race face atlas, with a scar decal when wounded, and a hat prefab that replaces any
 * existing hat. Enemy and legendary soldiers get gradient-map tinting on their body materials and,
 * only when wounded, a decal face material that keeps the current face texture. Each texture and
 * prefab is loaded through ResourcesHelper from a path built from the race, soldier class or hat
 * id.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Utils;
using UnityEngine;

public static class AvatarGenomeAssembler
{
    private const string DIFFUSE_SHADER_PATH = "Mobile/DiffuseHalfLambert";
    private const string DECAL_SHADER_PATH = "Dranera/Decal2UV";
    private const string GRADIENT_SHADER_PATH = "Mobile/GradientMapHalfLambert_R";

    public static void SetupAvatarGenome(SoldierAvatar avatar, Genome genome, AvatarState state)
    {
        // Ordinary soldiers only get face and hat changes here, and enemy and legendary soldiers
        // only get body tint and scars, so the two sets of steps never run together.
        if (IsOrdinarySoldier(avatar))
        {
            SetupFace(avatar, genome.FaceIdentity, state);
            SetupHat(avatar, genome.HatId);
        }
        else
        {
            SetupBody(avatar, genome.BodyColorOffset);
            SetupScars(avatar, state);
        }
    }
    
    private static bool IsOrdinarySoldier(SoldierAvatar avatar)
    {
        if(SoldierClassUtils.IsEnemySoldier(avatar.SoldierClass))
            return false;
        if (SoldierClassUtils.IsLegendarySoldier(avatar.SoldierClass))
            return false;
        return true;
    }
    
    /// <summary>
    /// Returns the first transform whose name contains the substring, with a case-sensitive match,
    /// or null if there is none. GetComponentsInChildren includes the parent itself and, because of
    /// the true argument, inactive children too.
    /// </summary>
    private static GameObject GetChildWithNameSubstring(Transform parent, string substring)
    {
        GameObject result = null;
        Transform[] children = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in children)
        {
            string transformName = t.name;
            if (transformName.Contains(substring))
            {
                result = t.gameObject;
                break;
            }
        }
        return result;
    }
    
    private static void RemoveHat(SoldierAvatar avatar)
    {
        // Only a name containing "Hat" with this exact casing is found, and only the first such
        // object is removed.
        GameObject hat = GetChildWithNameSubstring(avatar.HeadBone, "Hat");
        if (hat)
        {
            // Object.Destroy only takes effect at the end of the frame, so detaching and
            // deactivating first keeps the old hat from rendering and from being found by a later
            // search under the head bone in the same frame, such as the next SetupHat.
            hat.transform.parent = null;
            hat.SetActive(false);
            // Object.Destroy cannot be used in edit mode, so outside play mode in the editor the
            // hat is destroyed immediately.
            if (!Application.isPlaying && Application.isEditor)
            {
                Object.DestroyImmediate(hat);
            }
            else
            {
                Object.Destroy(hat);
            }
        }
    }

    private static void SetupFace(SoldierAvatar avatar, FaceIdentity faceIdentity, AvatarState state)
    {
        // Zero-based cell index into the face atlas, taken from the soldier class value minus one;
        // a class value of 6 gives index 5.
        int classIndex = (int)avatar.SoldierClass - 1;
        Race raceIdentity = faceIdentity.Race;
        Material newFaceMaterial;

        // Undefined or any unknown state throws before the renderer is touched.
        switch (state)
        {
            case AvatarState.Normal:
                Shader diffuseShader = Shader.Find(DIFFUSE_SHADER_PATH);
                newFaceMaterial = CreateFaceMaterial(raceIdentity, classIndex, diffuseShader);
                break;

            case AvatarState.Wounded:
                Shader decalShader = Shader.Find(DECAL_SHADER_PATH);
                newFaceMaterial = CreateFaceMaterial(raceIdentity, classIndex, decalShader);
                SetupScars(newFaceMaterial, raceIdentity, classIndex);
                break;

            case AvatarState.Undefined:
            default:
                throw new System.ArgumentOutOfRangeException("state");
        }

        SkinnedMeshRenderer renderer = avatar.SoldierRenderer;
        // sharedMaterials returns a copy of the array, so the copy is edited and assigned back;
        // writing into the returned array alone would not change the renderer.
        var sharedMaterials = renderer.sharedMaterials;
        sharedMaterials[SoldierAvatar.FACE_MATERIAL_INDEX] = newFaceMaterial;
        renderer.sharedMaterials = sharedMaterials;
    }

    private static void SetupBody(SoldierAvatar avatar, double bodyColorOffset)
    {
        SkinnedMeshRenderer renderer = avatar.SoldierRenderer;
        // Reading renderer.materials gives per-renderer material instances, so the gradient values
        // set below affect only this avatar and not the shared assets.
        Material[] materials = renderer.materials;

        for (int i = 0; i < materials.Length; i++)
        {
            SetupBodyMaterial(avatar, bodyColorOffset, materials[i]);
        }

        renderer.materials = materials;
    }

    private static Material CreateFaceMaterial(Race race, int classIndex, Shader shader)
    {
        // The face atlas is read as 4 columns by two rows. For classIndex 5, numRow is 1 and
        // numCol is 1, so the offset is (0.25, -0.5).
        int numRow = classIndex / 4;
        int numCol = classIndex % 4;
        Vector2 textureOffset = new Vector2(numCol * 0.25f, numRow * -0.5f);

        string name = string.Format("{0}{1}", race, classIndex);
        Material material = new Material(shader) { name = name };

        string faceTexturePath = string.Format("Soldiers/SoldierGenom/Faces/{0}", race);
        // A new helper is created and the texture is loaded again on every call; nothing is cached
        // here.
        IResourceHelper helper = new ResourcesHelper();
        var texture = helper.LoadTexture(faceTexturePath);
        material.mainTexture = texture;
        material.mainTextureOffset = textureOffset;

        return material;
    }

    private static void SetupScars(Material material, Race race, int classIndex)
    {
        // The scar atlas has two rows for each face row, and Random.Range(0, 2) on ints returns 0
        // or 1, so one of the two rows is picked. For classIndex 5, numRow is 2 or 3 and the
        // offset is (0.25, -0.5) or (0.25, -0.75).
        int numRow = classIndex / 4 * 2 + UnityEngine.Random.Range(0, 2);
        int numCol = classIndex % 4;
        Vector2 textureOffset = new Vector2(numCol * 0.25f, numRow * -0.25f);
        string decalTexturePath = string.Format("Soldiers/SoldierGenom/Scars/{0}Scars.tga", race);
        IResourceHelper helper = new ResourcesHelper();
        var texture = helper.LoadTexture(decalTexturePath);

        material.SetTexture("_DecalTex", texture);
        material.SetTextureOffset("_DecalTex", textureOffset);
    }

    /// <summary>
    /// Overload for enemy and legendary soldiers; it does nothing unless the state is Wounded. The
    /// decal texture path uses the soldier class instead of a race, and no decal offset is set.
    /// </summary>
    private static void SetupScars(SoldierAvatar avatar, AvatarState state)
    {
        if (state == AvatarState.Wounded)
        {
            Shader shader = Shader.Find(DECAL_SHADER_PATH);
            Material decalMaterial = new Material(shader) { name = string.Format("{0}FaceMaterial", avatar.SoldierClass) };

            SkinnedMeshRenderer renderer = avatar.SoldierRenderer;
            Material[] materials = renderer.sharedMaterials;
            // The existing face texture is read before the slot is replaced, so the new decal
            // material keeps the same face underneath.
            Texture mainTexture = materials[SoldierAvatar.FACE_MATERIAL_INDEX].mainTexture;
            string decalTexturePath = string.Format("Soldiers/SoldierGenom/Scars/{0}Scars.tga", avatar.SoldierClass);

            IResourceHelper helper = new ResourcesHelper();
            Texture decalTexture = helper.LoadTexture(decalTexturePath);

            decalMaterial.SetTexture("_MainTex", mainTexture);
            decalMaterial.SetTexture("_DecalTex", decalTexture);

            materials[SoldierAvatar.FACE_MATERIAL_INDEX] = decalMaterial;
            renderer.sharedMaterials = materials;
        }
    }

    /// <summary>
    /// The old hat is always removed first, so a hat id whose prefab fails to load leaves the
    /// avatar without any hat after a warning is logged.
    /// </summary>
    private static void SetupHat(SoldierAvatar avatar, int hatId)
    {
        RemoveHat(avatar);

        string path = string.Format("Soldiers/SoldierGenom/Hats/Hat{0}{1}", avatar.SoldierClass, hatId);
        IResourceHelper helper = new ResourcesHelper(false, false);
        GameObject hatPrefab = helper.LoadPrefab(path);

        if (!hatPrefab)
        {
            Logger.LogWarning(string.Format("Couldn't load hat from {0}. Set Soldier without beard.", path));
            return;
        }

        GameObject hat = Object.Instantiate(hatPrefab);
        Transform hatTransform = hat.transform;

        // Zeroing the local position and rotation puts the hat exactly on the head bone's origin
        // and orientation.
        hatTransform.parent = avatar.HeadBone;
        hatTransform.localPosition = Vector3.zero;
        hatTransform.localRotation = Quaternion.identity;

        // The whole hat hierarchy gets the avatar's layer, so it is rendered and culled the same
        // way as the avatar.
        SetLayer(hat, avatar.gameObject.layer);
    }

    private static void SetLayer(GameObject go, int layer)
    {
        // Without the includeInactive argument, inactive children keep their old layer.
        Transform[] childs = go.GetComponentsInChildren<Transform>();
        foreach(Transform child in childs)
            child.gameObject.layer = layer;
    }

    private static void SetupBodyMaterial(SoldierAvatar avatar, double bodyColorOffset, Material material)
    {
        // Materials that use any other shader are left unchanged and produce no warning.
        if (material.shader.name == GRADIENT_SHADER_PATH)
        {
            Vector2 yPositions = GetGradientMapYPositions((float)bodyColorOffset, avatar);

            // Checks run in order, so a name with both "Body" and "2" gets the hat position. Any
            // name containing the digit 2 or 1 matches, not just the words.
            if (material.name.Contains("Hat") || material.name.Contains("2") || material.name.Contains("HAT"))
            {
                material.SetFloat("_GradientMapYPos", yPositions.x);
            }
            else if (material.name.Contains("Body") || material.name.Contains("1") || material.name.Contains("_Grad_") || material.name.Contains("Head"))
            {
                material.SetFloat("_GradientMapYPos", yPositions.y);
            }
            else
            {
                Logger.LogWarning(string.Format("Can't set up GradientMapShader on object {0}. Invalid material name: {1}.", avatar.name, material.name));
            }
        }
    }

    /// <summary>
    /// Splits the gradient map into GradientMapVariationsCount vertical strips and returns y
    /// positions a quarter (hat) and three quarters (body) into one strip. Offset 0 is the highest
    /// strip. With 4 variations and offset 1, elementHeight is 0.25, hat is 0.25*2+0.0625=0.5625
    /// and body is 0.6875.
    /// </summary>
    private static Vector2 GetGradientMapYPositions(float bodyColorOffset, SoldierAvatar avatar)
    {
        int gradMapVariationsCount = avatar.GradientMapVariationsCount;
        float elementHeight = 1.0f / gradMapVariationsCount;
        float hatMapPos = elementHeight * (gradMapVariationsCount - bodyColorOffset - 1) + elementHeight / 4;
        float bodyMapPos = hatMapPos + elementHeight / 2;

        return new Vector2(hatMapPos, bodyMapPos);
    }
}
