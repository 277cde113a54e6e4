using UnityEngine;
using Xunit;
using static Program;

public class TextTests
{
    public TextTests()
    {
        Host.Clear();
    }

    [Fact]
    public void TextSpriteDrawsItsLines()
    {
        TextFont font = Font();
        TextSprite label = new GameObject("label").AddComponent<TextSprite>();
        label.font = font;
        Assert.Same(transColor, label.shader);

        label.text = "ab\nc";
        Mesh mesh = label.textMesh.mesh;
        // Three glyphs give twelve vertices, four each, and the newline adds none. The vertex of c
        // at y -24 shows it on the next line.
        Assert.Equal(12, mesh.vertices.Length);
        Assert.Equal(new Vector3(9, 0, 0), mesh.vertices[5]);
        Assert.Equal(new Vector3(8, -24, 0), mesh.vertices[10]);
        Assert.Equal(new Vector2(1 / 32f, 0), mesh.uv[4]);
        // Triangles 6 to 11 belong to the second glyph and index only its own vertices, 4 to 7.
        Assert.Equal(new[] { 4, 5, 6, 6, 5, 7 }, mesh.triangles[6..12]);

        label.Color = new Color(1, 0, 0, 1);
        Assert.All(mesh.colors, c => Assert.Equal(new Color(1, 0, 0, 1), c));
        Assert.True(label.ChangeShaderTo(zGreater.name));
        Assert.Same(zGreater, label.shader);
        label.ChangeShaderTo(0);
        Assert.Same(transColor, label.shader);
    }

    [Fact]
    public void TextInputIsATextField()
    {
        TextFont font = Font();
        UITextInput input = TextInput(font, "name");
        AudioSource sound = input.gameObject.AddComponent<AudioSource>();
        Assert.Equal("name", input.textSprite.text);
        Assert.False(input.isCursoVisiable);

        // Tapping focuses the input: the shown string empties and the cursor appears. Keyboard
        // text then shows after a Step, plays the AudioSource and changes the cursor's alpha.
        Tap(input.Position);
        Assert.True(input.active);
        Assert.Same(input, UITextInput.focusedInstance);
        Assert.Equal("", input.textSprite.text);
        Assert.True(input.isCursoVisiable);
        float alpha = input.curso.meshWrapper.Color.a;
        Host.keyboard.text = "ab";
        Host.Step(0.1f);
        Assert.Equal("ab", input.textSprite.text);
        Assert.True(sound.isPlaying);
        Assert.NotEqual(alpha, input.curso.meshWrapper.Color.a);

        input.isPassword = true;
        Assert.Equal("**", input.textSprite.text);

        // Focusing a second input deactivates the first. With empty text, the new cursor sits at
        // the text sprite's left edge.
        UITextInput other = TextInput(font, "other");
        other.Position = new Vector2(0, 100);
        Tap(other.Position);
        Assert.False(input.active);
        Assert.Same(other, UITextInput.focusedInstance);
        Assert.Equal(0, other.curso.Position.x - other.textSprite.Position.x);

        // Closing the keyboard deactivates the input on the next Step. Since nothing was typed, it
        // shows its initial string again.
        Host.keyboard.active = false;
        Host.Step(0.1f);
        Assert.False(other.active);
        Assert.Equal("other", other.textSprite.text);
    }

    [Fact]
    public void TextRules()
    {
        UITextInput input = TextInput(Font(), "name");
        input.text = "a?b";
        // a?b gives only eight vertices, so just two of its three characters get quads.
        Assert.Equal(8, input.textSprite.textMesh.mesh.vertices.Length);

        // The mask is one star per character, whether or not the input is active. Focusing opens a
        // secure keyboard without autocorrection.
        input.isPassword = true;
        Assert.Equal("***", input.textSprite.text);
        input.active = true;
        Assert.Equal("***", input.textSprite.text);
        Assert.True(Host.keyboard.secure);
        Assert.False(Host.keyboard.autocorrection);

        float left = input.textSprite.Position.x;
        // The cursor starts after the last star, 27 units right, three stars of 9 each.
        // MoveCursoRight at the end keeps it there, each left step moves 9, and it stops at the
        // left edge.
        Assert.Equal(left + 27, input.curso.Position.x);
        input.MoveCursoRight();
        input.MoveCursoLeft();
        input.MoveCursoLeft();
        Assert.Equal(left + 9, input.curso.Position.x);
        input.MoveCursoLeft();
        input.MoveCursoLeft();
        Assert.Equal(left, input.curso.Position.x);
        input.isPassword = false;
        Assert.Equal("a?b", input.textSprite.text);
    }
}
