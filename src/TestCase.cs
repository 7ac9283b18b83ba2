/*
 * Base for scene tests. Run resets result to gray and calls the subclass's Execute, whose Assert
 * calls turn result green on a pass or red on any failure. A later pass never overwrites red.
 */
using UnityEngine;

public abstract class TestCase : MonoBehaviour
{
    public Color result = Color.gray;

    public void Assert(object expected, object actual)
    {
        // Uses object.Equals, so the boxed types must match as well as the values: Assert(1, 1f)
        // fails.
        if (expected.Equals(actual))
        {
            Pass();
        }
        else
        {
            var message = string.Format("Expected: \'{0}\'. Actual: \'{1}\'", expected, actual);
            Fail(message);
        }
    }
    
    public void Fail(string message)
    {
        if (result != Color.red)
            result = Color.red;

        Debug.LogError(message);
    }

    public void Pass()
    {
        if (result == Color.gray)
            result = Color.green;
    }

    public void Run()
    {
        result = Color.gray;

        Execute();
    }

    public abstract void Execute();
}
