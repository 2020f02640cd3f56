/*
 * Draws integers on screen as one sprite per digit, loaded from Sprites/UI/Number by file name and
 * digit. GetOneDigit and CountDownAnimation walk the number from the ones digit upward. They reuse
 * or create a child object per digit under the named parent, placing each further digit 0.5 units
 * left. CountDownAnimation is a coroutine that pauses after each digit. ResetDigit changes the
 * sprite of a single digit object found by name.
 */
using UnityEngine;
using System.Collections;

public class NumberingScript : MonoBehaviour
{

    private static float animationTime = 0.2f;
    /// <summary>
    /// Never assigned, so it stays 0 and the ones digit sits at local x 0.
    /// </summary>
    private static float scoreFirstX;

    /// <summary>
    /// 数字を１けたずつ画像で表示する。print関数
    /// </summary>
    /// <param name="number">数字</param>
    /// <param name="fileName">スプライトの名前</param>
    /// <param name="parent">親の名前</param>
    /// <param name="objectName">画面に表示するオブジェクトの名前</param>
    public static void GetOneDigit(int number,string fileName, string parent, string objectName)
    {
        int result = number;
        int xNum = 1;
        // do-while so that 0 still draws one digit. Example: 305 puts 5 at x 0 (index 0), 0 at
        // -0.5 and 3 at -1.0.
        do
        {
            int oneDigit = result % 10;
            GameObject newObject;
            //新しいオブジェクト作る
            if (GameObject.Find(objectName + (xNum - 1)) == null)
            {
                newObject = new GameObject();
                newObject.AddComponent<SpriteRenderer>();
                newObject.transform.parent = GameObject.Find(parent).transform;
                newObject.name = objectName + (xNum - 1);
                newObject.GetComponent<SpriteRenderer>().sortingOrder = 11;
                // Sorting order 11 is above the 9 used by CountDownAnimation, so these digits draw
                // in front where both overlap on one layer.
                newObject.transform.localPosition = new Vector3(scoreFirstX - (xNum - 1) * 0.5f, 0, 0);
                newObject.transform.localScale = Vector3.one;
            }
            else
            {
                newObject = GameObject.Find(objectName + (xNum - 1));
            }
            xNum++;
            showOneDigit(newObject, oneDigit, fileName);
            result /= 10;
        } while (result > 0);
    }
    /// <summary>
    /// 最大の桁数の写真を初期化
    /// </summary>
    /// <param name="max_digit">最大桁</param>
    /// <param name="name">何に使う。画面にあるオブジェクトの名前</param> 
    /// <param name="flag">０=image画像をnullにする　１＝画像を入れる</param> 
    /// <param name="spriteName">画像を含む時は画像の名前</param> 
    public static void ResetDigit(int max_digit, string name, int flag = 0, string spriteName = "")
    {
        // Changes only the object at index max_digit - 1, named name, underscore, index; this
        // matches GetOneDigit's naming when its objectName ends in an underscore. Flag 0 clears
        // the sprite, 1 shows spriteName_0, and other values change nothing.
        GameObject obj = GameObject.Find(name + "_" + (max_digit - 1));
        if (obj)
        {
            if (flag == 0)
            {
                obj.GetComponent<SpriteRenderer>().sprite = null;
            }
            else if (flag == 1)
            {
                obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UI/Number/" + spriteName + "_0");
            }
        }
    }

    /// <summary>
    /// Adjusts the reset.
    /// </summary>
    /// <param name="name">Name.</param>
    private static void AdjustReset(string name)
    {
        // Puts the ones-digit object back at the start x.
        GameObject obj = GameObject.Find(name + "_0");
        if (obj)
        {
            obj.transform.localPosition = new Vector3(scoreFirstX, 0, 0);
        }
    }

    /// <summary>
    /// 画面の上に数字の画像を表示する。判定を実行したスプライトをnewObject引数で取る。
    /// </summary>
    /// <param name="fileName">スプライトの名前</param>
    private static void showOneDigit(GameObject newObject, int digit, string fileName)
    {
        newObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UI/Number/" + fileName + "_" + digit);
    }

    public static IEnumerator CountDownAnimation(int number, string fileName, string parent, string objectName, int max_digit)
    {
        int result = number;
        int xNum = 1;
        do
        {
            int oneDigit = result % 10;
            GameObject newObject;
            //新しいオブジェクト作る
            if (GameObject.Find(objectName + (xNum - 1)) == null)
            {
                newObject = new GameObject();
                newObject.AddComponent<SpriteRenderer>();
                newObject.transform.parent = GameObject.Find(parent).transform;
                newObject.name = objectName + (xNum - 1);
                newObject.GetComponent<SpriteRenderer>().sortingOrder = 9;
                newObject.transform.localPosition = new Vector3(scoreFirstX - (xNum - 1) * 0.5f, 0, 0);
            }
            else
            {
                newObject = GameObject.Find(objectName + (xNum - 1));
            }
            xNum++;
            showOneDigit(newObject, oneDigit, fileName);
            // Wait grows with the digit: 7 gives 7 * 0.2 + 0.5 = 1.9 seconds before the next digit
            // appears, and 0 waits 0.5.
            float time = oneDigit * animationTime + 0.5f;
            yield return new WaitForSeconds(time);
            result /= 10;
        } while (result > 0);
    }
    private static IEnumerator countDownOneDigitAnimation(GameObject newObject, int digit, string fileName)
    {
        // Counts the sprite down from digit to 0, waiting 0.2 seconds before each change, so digit
        // 3 takes four steps and 0.8 seconds.
        for (int i = digit; i >= 0; i--)
        {
            yield return new WaitForSeconds(animationTime);
            newObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UI/Number/" + fileName + "_" + i);
        }
    }
}
