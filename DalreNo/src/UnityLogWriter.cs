using System;
using System.IO;
using System.Text;
using System.Threading;

/// <summary>
/// Passes a Python engine's output to Unity's log, one log entry per line. The engine writes its
/// print output as UTF-8 bytes into the stream given here; the writer reads what has been added
/// every few milliseconds (the learner's program runs on its own thread) and also takes text
/// written to it directly. A line without its newline yet is held until the newline or Flush.
/// </summary>
public class UnityLogWriter : TextWriter
{
    private const int PollMilliseconds = 20;

    private readonly Action<object> log;
    private readonly MemoryStream stream;
    private readonly Decoder decoder = Encoding.UTF8.GetDecoder();
    private readonly StringBuilder line = new StringBuilder();
    private readonly object gate = new object();
    private readonly Timer timer;
    private long read;

    public UnityLogWriter(Action<object> log, MemoryStream stream)
    {
        this.log = log;
        this.stream = stream;
        timer = new Timer(state => ReadStream(), null, PollMilliseconds, PollMilliseconds);
    }

    public override Encoding Encoding
    {
        get { return Encoding.UTF8; }
    }

    public override void Write(char value)
    {
        lock (gate)
        {
            Append(new[] { value }, 1);
        }
    }

    public override void Write(char[] buffer, int index, int count)
    {
        lock (gate)
        {
            char[] part = new char[count];
            Array.Copy(buffer, index, part, 0, count);
            Append(part, count);
        }
    }

    public override void Write(string value)
    {
        if (value != null)
        {
            Write(value.ToCharArray(), 0, value.Length);
        }
    }

    /// <summary>
    /// Logs what the stream holds and the line begun, even without its newline.
    /// </summary>
    public override void Flush()
    {
        ReadStream();
        lock (gate)
        {
            if (line.Length > 0)
            {
                log(line.ToString());
                line.Length = 0;
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            timer.Dispose();
            Flush();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Takes the bytes added to the stream since the last read. The engine only appends, and its
    /// position moves past bytes once they are copied in, so reading up to it is safe while the
    /// engine writes.
    /// </summary>
    private void ReadStream()
    {
        lock (gate)
        {
            long end = stream.Position;
            ArraySegment<byte> buffer;
            if (end <= read || !stream.TryGetBuffer(out buffer))
            {
                return;
            }
            int count = (int)(end - read);
            char[] chars = new char[decoder.GetCharCount(buffer.Array, buffer.Offset + (int)read, count)];
            int length = decoder.GetChars(buffer.Array, buffer.Offset + (int)read, count, chars, 0);
            read = end;
            Append(chars, length);
        }
    }

    private void Append(char[] chars, int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (chars[i] == '\n')
            {
                log(line.ToString().TrimEnd('\r'));
                line.Length = 0;
            }
            else
            {
                line.Append(chars[i]);
            }
        }
    }
}
