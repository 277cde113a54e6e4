using System;

/// <summary>
/// Named sequences of frames for SpriteAnimation.
/// </summary>
[Serializable]
public class FrameSequences
{
    [Serializable]
    public class Sequence
    {
        public string name;
        public TextureRegion[] frames;

        public TextureRegion this[int index]{
            get{
                return frames[index];
            }
        }

        public int frameCount{
            get{
                return frames.Length;
            }
        }
    }

    public Sequence[] sequences;

    /// <summary>
    /// The sequence at index, or null outside the list.
    /// </summary>
    public Sequence this[int index]{
        get{
            if(index < 0 || index >= sequences.Length)
                return null;
            return sequences[index];
        }
    }

    /// <summary>
    /// Index of the sequence with that name, or -1.
    /// </summary>
    public int IndexOf(string name)
    {
        return Array.FindIndex(sequences,s => s.name == name);
    }
}
