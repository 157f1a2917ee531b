/*
 * Shows a text bubble that sizes its sliced background to the message and hides itself after a
 * fixed time. Init uppercases and sets the text, measures its estimated bounds and resizes the
 * sprite. Update deactivates the object once five seconds have passed since the last Init. The
 * context-menu tests run Init and then Update from the editor.
 */
using UnityEngine;

public class ChatBubble : MonoBehaviour {

    public tk2dTextMesh textfield;
    public tk2dSlicedSprite sprite;
    private float startTime;
    private float lifetime = 5f;

    public float spriteBaseHeight = 47f;
    public float spriteHeightPerLine = 17f;
    public float charWidth;
    public float charWidthAdd;
    public float textLineHeight;

    void Awake()
    {
        startTime = Time.time;
    }

    void Update()
    {

        if (Time.time - startTime > lifetime)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reactivating the object and resetting startTime lets an expired bubble be reused, and
    /// calling Init again restarts its lifetime.
    /// </summary>
    public void Init(string message)
    {
        message = message.ToUpper();
        gameObject.SetActive(true);
        startTime = Time.time;
        textfield.text = message;
        var bounds = textfield.GetEstimatedMeshBoundsForString(message);
        var newDimensions = sprite.dimensions;
        var pos = textfield.transform.localPosition;


        // Example: bounds 40 high with textLineHeight 17 gives floor(2.35) = 2, so the sprite is
        // 47 + 17*2 = 81 high.
        var numberOfLinesAfterFirst = Mathf.FloorToInt(bounds.size.y / textLineHeight);
        newDimensions.y = spriteBaseHeight + spriteHeightPerLine * numberOfLinesAfterFirst;

        // Width follows the measured text plus a fixed margin.
        newDimensions.x = bounds.size.x + charWidthAdd;

        sprite.dimensions = newDimensions;
        textfield.transform.localPosition = pos;
    }

    [ContextMenu("Test message 'one liner text'")]
    void Test()
    {
        Init("One Liner text");
        Update();
    }

    [ContextMenu("Test message 'word'")]
    void Test4()
    {
        Init("word");
        Update();
    }
    [ContextMenu("Test message 'word x2'")]
    void Test3()
    {
        Init("word x2");
        Update();
    }

    [ContextMenu("Test message 'two liner text with extra line'")]
    void Test2()
    {
        Init("Two liner text with extra line");
        Update();
    }
    [ContextMenu("Test message 'two liner text with extra line and maybe even a third or a fourth?'")]
    void Test5()
    {
        Init("Test message 'two liner text with extra line and maybe even a third or a fourth?");        
        Update();
    }
}
