/*
 * Converts vectors to and from space-separated text, such as "1 2 3" for a Vector3, so that
 * positions can be stored as strings and read back.
 */
using UnityEngine;

public class Util
{
    public static string FromVector3ToString(Vector3 vector)
    {
        return string.Format("{0} {1} {2}", vector.x, vector.y, vector.z);
    }

    public static string FromVector2ToString(Vector2 vector)
    {
        return string.Format("{0} {1}", vector.x, vector.y);
    }

    public static Vector3 FromStringToVector3(string text)
    {
        Vector3 vector = default;

        // Null or empty text yields the zero vector. Otherwise at least three space-separated
        // numbers are needed, or the indexing or the parsing throws.
        if (!string.IsNullOrEmpty(text))
        {
            string[] array = text.Split(' ');

            vector = new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
        }

        return vector;
    }

    public static Vector3 FromStringToVector2(string text)
    {
        Vector2 vector = default;
        if (!string.IsNullOrEmpty(text))
        {
            string[] array = text.Split(' ');

            vector = new Vector2(float.Parse(array[0]), float.Parse(array[1]));
        }

        return vector;
    }
}
