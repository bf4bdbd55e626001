/*
 * Maps level numbers past the stored range back onto stored levels and transforms the grids of
 * repeats so later cycles look different. TrueLevelIndex gives the database index to load, and
 * MutateField applies one alternating rotation or reflection per completed cycle of 55 levels
 * after the first 15, returning the changed LevelData.
 */
using UnityEngine;

// Обеспечивает мутацию поля каждые c_loopedLevelRange уровней;
public static class FieldMutator
{
    private const int c_startLevelRange = 15;
    private const int c_loopedLevelRange = 55;

    public static int TrueLevelIndex(int levelIdx)
    {
        if (levelIdx <= c_startLevelRange) return levelIdx;
        // Levels up to 15 map to themselves; above that they cycle through 15 to 69, for example
        // 80 maps to (65 % 55) + 15 = 25 and 70 maps to 15.
        return (levelIdx - c_startLevelRange) % c_loopedLevelRange + c_startLevelRange;
    }

    public static LevelData MutateField(int levelIdx, LevelData data)
    {
        // Counts full cycles: level 80 gives 1, one rotation; level 125 gives 2, a rotation then a
        // reflection.
        int loops = (levelIdx - c_startLevelRange) / c_loopedLevelRange;
        Debug.LogFormat("Mutating level. Level index = {0}. {1} loops.", levelIdx, loops);

        for (int i = 0; i < loops; i++)
        {
            if(i % 2 == 0)
                data = RotateField(data);
            else
                data = ReflectField(data);
        }

        return data;
    }

    // Ïîêà ÷òî ñ÷èòàåì äàííûå â ëåâîì âåðõíåì óãëó;
    private static LevelData RotateField(LevelData data)
    {
        Debug.Log("Rotating field.");

        int sizeX = data.SizeY;
        int sizeY = data.SizeX;
        int[,] field = new int[sizeX, sizeY];

        for (var i = 0; i < sizeX; ++i)
        {
            for (var j = 0; j < sizeY; ++j)
            {
                // New cell (i, j) takes old cell (j, oldSizeY - 1 - i), a quarter turn that swaps
                // width and height, so a 3x2 grid becomes 2x3.
                field[i, j] = data.FieldData[(sizeX - 1 - i) * sizeY + j];
            }
        }

        int[] res = new int[sizeX * sizeY];
        for (int i = 0; i < sizeX; i++)
        {
            for (int j = 0; j < sizeY; j++)
            {
                res[i + j * sizeX] = field[i, j];
            }
        }
        

        data.SizeX = sizeX;
        data.SizeY = sizeY;
        data.FieldData = res;

        return data;
    }

    private static LevelData ReflectField(LevelData data)
    {
        Debug.Log("Reflecting field.");

        int sizeX = data.SizeX;
        int sizeY = data.SizeY;
        int[,] field = new int[sizeX, sizeY];

        for (var i = 0; i < sizeX; ++i)
        {
            for (var j = 0; j < sizeY; ++j)
            {
                // Mirrors along x: new cell (i, j) takes old cell (sizeX - 1 - i, j), and the
                // dimensions stay the same.
                field[i, j] = data.FieldData[sizeX - 1 - i + j * sizeX];
            }
        }

        int[] res = new int[sizeX * sizeY];
        for (int i = 0; i < sizeX; i++)
        {
            for (int j = 0; j < sizeY; j++)
            {
                res[i + j * sizeX] = field[i, j];
            }
        }


        data.FieldData = res;

        return data;
    }
}
