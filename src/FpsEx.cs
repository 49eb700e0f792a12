using System.Collections.Generic;

/// <summary>
/// Frames per second over the last given number of frames (TimeUtils.frame_time).
/// </summary>
public class FpsEx
{
    int _frames;
    Queue<float> _times = new Queue<float>();

    public FpsEx(int frames)
    {
        _frames = frames;
    }

    public int Fps { get; private set; }

    public void Update()
    {
        _times.Enqueue(TimeUtils.frame_time);
        if (_times.Count > _frames)
            _times.Dequeue();

        float span = TimeUtils.frame_time - _times.Peek();
        if (span > 0)
            Fps = (int)((_times.Count - 1) / span + 0.5f);
    }
}
