/*
 * Describes the AI layout's stamps. An AILayoutBlock is a rectangle of building slots
 * (AIBuildingMeta), each with an offset, size, name and block type, built from a compact code
 * string by ParseEditorCodes or GenerateTypeRectangle. AILayout copies a stamp's position into its
 * slots when placing it, and its searches read and set the slot flags. Subclasses are the concrete
 * stamps; some override BlockValidityTest to accept or reject a candidate origin. The nested
 * SaveData classes copy every field out and back.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0649
public class AIBuildingMeta
{
    /// <summary>
    /// Set by AILayout.PlaceBlock to the owning block's origin when the block is placed.
    /// </summary>
    public int parentPosX;
    public int parentPosZ;
    public int sizeX;
    public int sizeZ;
    public int offsetX;
    public int offsetZ;
    /// <summary>
    /// These three flags mark a slot as built, being developed or unusable; AILayout's name
    /// searches skip a slot with any of them set, and RemoveBuilding clears all three.
    /// </summary>
    public bool constructed;
    public bool inDevelopment;
    public bool invalid;
    /// <summary>
    /// A building's unique name, or the one-letter type code for slots made by
    /// GenerateTypeRectangle.
    /// </summary>
    public string uniqueName = string.Empty;
    public AIBuildingBlockType type;

    /// <summary>
    /// World position is the block origin plus the slot offset; a block at (10,4) with a slot
    /// offset of (2,1) puts the slot at (12,5).
    /// </summary>
    public int PosX
    {
        get
        {
            return parentPosX + offsetX;
        }
    }
    public int PosZ
    {
        get
        {
            return parentPosZ + offsetZ;
        }
    }

    [System.Serializable]
    public class SaveData : SaveClass<AIBuildingMeta, SaveData>
    {
        public int parentPosX;
        public int parentPosZ;
        public int sizeX;
        public int sizeZ;
        public int offsetX;
        public int offsetZ;
        public bool constructed;
        public bool inDevelopment;
        public bool invalid;
        public string uniqueName = string.Empty;
        public AIBuildingBlockType type;

        public override SaveData Pack(AIBuildingMeta v)
        {
            parentPosX = v.parentPosX;
            parentPosZ = v.parentPosZ;
            sizeX = v.sizeX;
            sizeZ = v.sizeZ;
            offsetX = v.offsetX;
            offsetZ = v.offsetZ;
            constructed = v.constructed;
            inDevelopment = v.inDevelopment;
            invalid = v.invalid;
            uniqueName = v.uniqueName;
            type = v.type;
            return this;
        }

        public override AIBuildingMeta Unpack(AIBuildingMeta v)
        {
            v.parentPosX = parentPosX;
            v.parentPosZ = parentPosZ;
            v.sizeX = sizeX;
            v.sizeZ = sizeZ;
            v.offsetX = offsetX;
            v.offsetZ = offsetZ;
            v.constructed = constructed;
            v.inDevelopment = inDevelopment;
            v.invalid = invalid;
            v.uniqueName = uniqueName;
            v.type = type;
            return v;
        }
    }
}

public class AILayoutBlock
{
    public int posX;
    public int posZ;
    public int sizeX;
    public int sizeZ;

    public List<AIBuildingMeta> buildingTransforms = new List<AIBuildingMeta>();
    
    /// <summary>
    /// Codes other than R, F and C log an error and fall back to Food.
    /// </summary>
    public static AIBuildingBlockType ConvertTypeCode(string code)
    {
        switch (code)
        {
            case "R": return AIBuildingBlockType.Residential;
            case "F": return AIBuildingBlockType.Food;
            case "C": return AIBuildingBlockType.Civic;
        }

        Debug.LogError("Invalid block type: " + code);
        return AIBuildingBlockType.Food;
    }

    /// <summary>
    /// None and Any have no code, so they log an error and give X.
    /// </summary>
    public static string ConvertTypeCode(AIBuildingBlockType type)
    {
        switch (type)
        {
            case AIBuildingBlockType.Residential: return "R";
            case AIBuildingBlockType.Food: return "F";
            case AIBuildingBlockType.Civic: return "C";
        }
        Debug.LogError("Invalid block type: " + type);
        return "X";
    }

    /// <summary>
    /// Format is 'sizeX,sizeZ' followed by ':'-separated slots of the form
    /// 'name,offsetX,offsetZ,width,height'; e.g. '3,3:keep,0,0,3,3' makes a 3x3 block holding one
    /// 3x3 keep slot at its origin.
    /// </summary>
    public void ParseEditorCodes(string codes)
    {
        string[] splitc = codes.Split(':');
        string[] rectCrap = splitc[0].Split(',');


        sizeX = int.Parse(rectCrap[0]);
        sizeZ = int.Parse(rectCrap[1]);

        // Slots are appended and never cleared, so each block should be parsed once. Numbers go
        // through int.Parse, which throws on malformed text, and a slot with fewer than five
        // fields throws IndexOutOfRangeException.
        int num = splitc.Length;
        for (int i = 1; i < num; i++)
        {
            string[] splitAgain = splitc[i].Split(',');
            string type = splitAgain[0];
            var typeTypeReal = AIBuildingBlockType.None;
            // A one-character name is a type code and gives the slot its type; longer names such
            // as 'keep' leave the type None while still naming the slot.
            if (type.Length == 1)
            {
                typeTypeReal = ConvertTypeCode(type);
            }

            int w = int.Parse(splitAgain[3]);
            int h = int.Parse(splitAgain[4]);
            buildingTransforms.Add(new AIBuildingMeta
            {
                offsetX = int.Parse(splitAgain[1]),
                offsetZ = int.Parse(splitAgain[2]),
                sizeX = w,
                sizeZ = h,
                uniqueName = type,
                type = typeTypeReal
            });
        }
    }

    /// <summary>
    /// Fills the block with 1x1 slots of one type, each named by its type code; (2, 1, Residential)
    /// yields '2,1:R,0,0,1,1:R,1,0,1,1'.
    /// </summary>
    public void GenerateTypeRectangle(int width, int height, AIBuildingBlockType type)
    {
        string code = string.Empty;
        code = $"{width},{height}";
        for (int h = 0; h < height; h++)
        {
            for (int w = 0; w < width; w++)
            {
                code += $":{ConvertTypeCode(type)},{w},{h},{1},{1}";
            }
        }
        ParseEditorCodes(code);
    }

    /// <summary>
    /// Hook for stamp-specific checks at a candidate origin after AILayout has found the cells
    /// free; the base version accepts every position.
    /// </summary>
    public virtual bool BlockValidityTest(int posX, int posZ)
    {
        return true;
    }

    [System.Serializable]
    public class SaveData : SaveClass<AILayoutBlock, SaveData>
    {
        public int posX;
        public int posZ;
        public int sizeX;
        public int sizeZ;

        public AIBuildingMeta.SaveData[] buildingMetas;
        public SaveData()
        {
        }

        public override SaveData Pack(AILayoutBlock v)
        {
            posX = v.posX;
            posZ = v.posZ;
            sizeX = v.sizeX;
            sizeZ = v.sizeZ;
            buildingMetas = new AIBuildingMeta.SaveData[v.buildingTransforms.Count];
            for (int i = 0; i < v.buildingTransforms.Count; i++)
            {
                buildingMetas[i] = new AIBuildingMeta.SaveData().Pack(v.buildingTransforms[i]);
            }
            return this;
        }

        /// <summary>
        /// Slots are appended to the target block, so that block should start with none.
        /// </summary>
        public override AILayoutBlock Unpack(AILayoutBlock v)
        {
            v.posX = posX;
            v.posZ = posZ;
            v.sizeX = sizeX;
            v.sizeZ = sizeZ;
            for (int i = 0; i < buildingMetas.Length; i++)
            {
                v.buildingTransforms.Add(buildingMetas[i].Unpack(new AIBuildingMeta()));
            }
            return v;
        }
    }
}

public class AL_KeepStamp1 : AILayoutBlock
{
    private Building buildingRef;
    public AL_KeepStamp1()
    {
        ParseEditorCodes("3,3:keep,0,0,3,3");
    }

    /// <summary>
    /// Caches the keep placeable on first use, moves it to the candidate origin, and accepts the
    /// origin only if World.CanPlace reports it valid.
    /// </summary>
    public override bool BlockValidityTest(int posX, int posZ)
    {
        if (buildingRef == null)
            buildingRef = GameState.inst.GetPlaceableByUniqueName("keep");
        
        buildingRef.transform.position = new Vector3(posX, 0, posZ);
        return World.inst.CanPlace(buildingRef, true, true) == PlacementValidationResult.Valid;
    }
}

public class AL_FoodStamp : AILayoutBlock
{
    public AL_FoodStamp()
    {

    }

    /// <summary>
    /// Accepts an origin when more than 75% of the food slots lie on fertile world cells; a 3x3
    /// stamp needs 7 of 9 (6 of 9 is only 67%), and a 3x6 stamp needs 14 of 18.
    /// </summary>
    public override bool BlockValidityTest(int posX, int posZ)
    {
        int sum = 0;
        int worldSum = 0;
        for (int i = 0; i < buildingTransforms.Count; i++)
        {
            if (buildingTransforms[i].type == AIBuildingBlockType.Food)
            {
                sum++;
                Cell worldCell =
                    World.inst.GetCellData(buildingTransforms[i].offsetX + posX,
                        buildingTransforms[i].offsetZ + posZ);
                if (worldCell != null && worldCell.fertile > 0)
                {
                    worldSum++;
                }
            }
        }

        // With no food slots the ratio is 0/0, which is NaN, so the comparison fails and the
        // origin is rejected.
        return ((float)worldSum) / ((float)sum) > 0.75f;
    }
}

public class AL_FoodStamp3x3 : AL_FoodStamp
{
    public AL_FoodStamp3x3()
    {
        GenerateTypeRectangle(3, 3, AIBuildingBlockType.Food);
    }
}

public class AL_FoodStamp3x6 : AL_FoodStamp
{
    public AL_FoodStamp3x6()
    {
        GenerateTypeRectangle(3, 6, AIBuildingBlockType.Food);
    }
}

/// <summary>
/// This stamp and the 6x4 food stamp, like the residential 3x6 and 6x3 stamps, are not registered
/// in AILayout.Setup, so the name and type lookups never pick them.
/// </summary>
public class AL_FoodStamp4x6 : AL_FoodStamp
{
    public AL_FoodStamp4x6()
    {
        GenerateTypeRectangle(4, 6, AIBuildingBlockType.Food);
    }
}

public class AL_FoodStamp6x3 : AL_FoodStamp
{
    public AL_FoodStamp6x3()
    {
        GenerateTypeRectangle(6, 3, AIBuildingBlockType.Food);
    }
}

public class AL_FoodStamp6x4 : AL_FoodStamp
{
    public AL_FoodStamp6x4()
    {
        GenerateTypeRectangle(6, 4, AIBuildingBlockType.Food);
    }
}

public class AL_CivicBlock3x3 : AILayoutBlock
{
    public AL_CivicBlock3x3()
    {
        GenerateTypeRectangle(3, 3, AIBuildingBlockType.Civic);
    }
}

public class AL_CivicBlock6x3 : AILayoutBlock
{
    public AL_CivicBlock6x3()
    {
        GenerateTypeRectangle(6, 3, AIBuildingBlockType.Civic);
    }
}

public class AL_CivicBlock3x6 : AILayoutBlock
{
    public AL_CivicBlock3x6()
    {
        GenerateTypeRectangle(3, 6, AIBuildingBlockType.Civic);
    }
}

public class AL_ResidentialStamp3x3 : AILayoutBlock
{
    public AL_ResidentialStamp3x3()
    {
        GenerateTypeRectangle(3, 3, AIBuildingBlockType.Residential);
    }
}

public class AL_ResidentialStamp3x6 : AILayoutBlock
{
    public AL_ResidentialStamp3x6()
    {
        GenerateTypeRectangle(3, 6, AIBuildingBlockType.Residential);
    }
}

public class AL_ResidentialStamp6x3 : AILayoutBlock
{
    public AL_ResidentialStamp6x3()
    {
        GenerateTypeRectangle(6, 3, AIBuildingBlockType.Residential);
    }
}

public class AL_ResidentialStamp2x4 : AILayoutBlock
{
    public AL_ResidentialStamp2x4()
    {
        GenerateTypeRectangle(2, 4, AIBuildingBlockType.Residential);
    }
}

public class AL_ResidentialStamp4x2 : AILayoutBlock
{
    public AL_ResidentialStamp4x2()
    {
        GenerateTypeRectangle(4, 2, AIBuildingBlockType.Residential);
    }
}

//Special blocks
public class AL_QuarryStamp : AILayoutBlock
{
    /// <summary>
    /// A 1x1 quarry slot, which AILayout.PlaceInitialThings stamps directly beside stone tiles.
    /// </summary>
    public AL_QuarryStamp()
    {
        ParseEditorCodes("1,1:quarry,0,0,1,1");
    }
}

public class AL_IronmineStamp : AILayoutBlock
{
    /// <summary>
    /// A 1x1 iron mine slot, stamped directly beside iron deposit tiles.
    /// </summary>
    public AL_IronmineStamp()
    {
        ParseEditorCodes("1,1:ironmine,0,0,1,1");
    }
}

public class AL_ForesterStamp : AILayoutBlock
{
    /// <summary>
    /// A 5x5 block of 1x1 slots: the centre (2,2) is the forester and the other 24 are named
    /// 'nothing', so the whole area is claimed.
    /// </summary>
    public AL_ForesterStamp()
    {
        ParseEditorCodes("5,5:nothing,0,0,1,1:nothing,0,1,1,1:nothing,0,2,1,1:nothing,0,3,1,1:nothing,0,4,1,1:nothing,1,0,1,1:nothing,1,1,1,1:nothing,1,2,1,1:nothing,1,3,1,1:nothing,1,4,1,1:nothing,2,0,1,1:nothing,2,1,1,1:forester,2,2,1,1:nothing,2,3,1,1:nothing,2,4,1,1:nothing,3,0,1,1:nothing,3,1,1,1:nothing,3,2,1,1:nothing,3,3,1,1:nothing,3,4,1,1:nothing,4,0,1,1:nothing,4,1,1,1:nothing,4,2,1,1:nothing,4,3,1,1:nothing,4,4,1,1");
    }

    /// <summary>
    /// Every one of the 25 world cells must hold no resource or only wood, and must carry no
    /// structure or substructure; &amp;= keeps checking all cells rather than stopping at the first
    /// failure.
    /// </summary>
    public override bool BlockValidityTest(int posX, int posZ)
    {
        bool result = true;
        for (int x = 0; x < sizeX; x++)
        {
            for (int z = 0; z < sizeZ; z++)
            {
                Cell worldCell = World.inst.GetCellData(posX + x, posZ + z);
                result &= ((worldCell.Type == ResourceType.None || worldCell.Type == ResourceType.Wood) && worldCell.OccupyingStructure.Count == 0 &&
                           worldCell.SubStructure.Count == 0);
            }
        }
        return result;
    }
}
