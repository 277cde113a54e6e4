// The start. Unity is the host that calls these components; this program does the host's part and no
// more: it makes a texture, regions and a font from numbers it sets, builds one scene of the project's
// components, steps frames, sends touches, types into the keyboard, and prints what it sees.
// The tests build their scenes with the same helpers.
using UnityEngine;
using System;

public static class Program
{
    public static readonly Shader transColor = Shader.Find("Lantevan2D/TransColor");
    public static readonly Shader zGreater = Shader.Find("Lantevan2D/TransColorZGreater");
    private static readonly Texture atlas = new Texture();

    /// <summary>
    /// A region of the atlas, with a material for each shader.
    /// </summary>
    public static TextureRegion Region(string name,int width,int height,params Shader[] shaders)
    {
        TextureRegion region = new TextureRegion();
        region.name = name;
        region.width = width;
        region.height = height;
        region.ratioFrame = new Rect(0,0,width/256f,height/256f);
        region.materials = Materials(shaders);
        return region;
    }

    private static Material[] Materials(params Shader[] shaders)
    {
        Material[] materials = new Material[shaders.Length];
        for(int i = 0;i<shaders.Length;i++)
        {
            materials[i] = new Material(shaders[i]);
            materials[i].mainTexture = atlas;
        }
        return materials;
    }

    /// <summary>
    /// A font of the lower-case letters, space and '*': each glyph 8 by 12, the pen moving 9 after it.
    /// </summary>
    public static TextFont Font()
    {
        TextFont font = new TextFont();
        font.characters = "abcdefghijklmnopqrstuvwxyz *";
        font.charInfos = new CharInfo[font.characters.Length];
        for(int i = 0;i<font.charInfos.Length;i++)
        {
            font.charInfos[i] = new CharInfo();
            font.charInfos[i].uv = new Rect(i/32f,0,1/32f,1/16f);
            font.charInfos[i].width = 8;
            font.charInfos[i].height = 12;
            font.charInfos[i].advance = 9;
        }
        font.materials = Materials(transColor,zGreater);
        return font;
    }

    public static FrameSequences.Sequence Sequence(string name,params TextureRegion[] frames)
    {
        FrameSequences.Sequence sequence = new FrameSequences.Sequence();
        sequence.name = name;
        sequence.frames = frames;
        return sequence;
    }

    /// <summary>
    /// A list 100 by 100 at the origin, items 30 high, clipped, scrolled by touch.
    /// </summary>
    public static UIPortraitList List()
    {
        GameObject o = new GameObject("list");
        o.AddComponent<UIClipForContainer>();
        UIPortraitList list = o.AddComponent<UIPortraitListDefaultController>().list;
        list.rectangle.Size = new Vector2(100,100);
        list.ItemSize = 30;
        return list;
    }

    public static GameObject AddItem(UIPortraitList list,GameObject item)
    {
        item.transform.parent = list.transform;
        list.container.AddItem(item);
        return item;
    }

    /// <summary>
    /// A text field 100 by 20, in front of the list (z -1), with its text and cursor.
    /// </summary>
    public static UITextInput TextInput(TextFont font,string defaultText)
    {
        GameObject o = new GameObject("input");
        o.transform.position = new Vector3(0,0,-1);
        // Inactive until its fields are set, as a saved scene would have them before Awake.
        o.SetActive(false);
        o.AddComponent<Sprite>().SetImageRegion(Region("field",100,20,transColor,zGreater));
        UITextInput input = o.AddComponent<UITextInput>();
        input.textSprite = new GameObject("text").AddComponent<TextSprite>();
        input.textSprite.font = font;
        input.textSprite.transform.parent = o.transform;
        input.textSprite.transform.localPosition = new Vector3(-45,6,0);
        input.curso = Sprite.CreateSprite(Region("cursor",2,16,transColor,zGreater));
        input.curso.transform.parent = o.transform;
        input.defaultText = defaultText;
        o.SetActive(true);
        return input;
    }

    public static Touch Touch(TouchPhase phase,float x,float y,float dy = 0)
    {
        Touch touch = new Touch();
        touch.phase = phase;
        touch.position = new Vector2(x,y);
        touch.deltaPosition = new Vector2(0,dy);
        return touch;
    }

    /// <summary>
    /// A touch that begins and ends at the same point, a frame each.
    /// </summary>
    public static void Tap(Vector2 at)
    {
        Host.Step(0.1f,Touch(TouchPhase.Began,at.x,at.y));
        Host.Step(0.1f,Touch(TouchPhase.Ended,at.x,at.y));
    }

    static void Main()
    {
        TextFont font = Font();

        Sprite hero = Sprite.CreateSprite(Region("walk0",32,48,transColor));
        hero.Position = new Vector2(-200,0);
        SpriteAnimation animation = hero.gameObject.AddComponent<SpriteAnimation>();
        animation.sequences = new FrameSequences();
        animation.sequences.sequences = new FrameSequences.Sequence[]{
            Sequence("walk",hero.imageRegion,Region("walk1",32,48,transColor),Region("walk2",32,48,transColor))};
        animation.frameDuration = 0.25f;
        animation.autoPlay = true;

        TextSprite label = new GameObject("label").AddComponent<TextSprite>();
        label.font = font;
        label.text = "hello\nworld";
        label.Position = new Vector2(-200,100);

        UIPortraitList list = List();
        for(int i = 0;i<4;i++)
        {
            AddItem(list,Sprite.CreateSprite(Region("item" + i,100,30,transColor,zGreater)).gameObject);
        }
        UITextInput input = TextInput(font,"your name");
        AddItem(list,input.gameObject);
        Console.WriteLine("label: " + label.text.Replace("\n"," / ") + ", input shows: " + input.textSprite.text);

        for(int frame = 0;frame<6;frame++)
        {
            Host.Step(0.1f);
            Console.WriteLine("frame " + frame + ": animation shows " + hero.imageRegion.name);
        }

        Host.Step(0.1f,Touch(TouchPhase.Began,0,0));
        for(int y = 10;y<=30;y+=10)
        {
            Host.Step(0.1f,Touch(TouchPhase.Moved,0,y,10));
        }
        Console.WriteLine("list dragged by 30: progress " + list.progress);
        Host.Step(0.1f,Touch(TouchPhase.Ended,0,30));
        Host.Step(0.1f);
        Console.WriteLine("list released: progress " + list.progress);

        Tap(input.Position);
        Console.WriteLine("input tapped: focused " + input.active);
        Host.keyboard.text = "abc";
        Host.Step(0.1f);
        Console.WriteLine("typed abc: input text " + input.text + ", shown " + input.textSprite.text);
    }
}
