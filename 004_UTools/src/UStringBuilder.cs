/*
 * Wraps a StringBuilder so that Clear, Append and AppendFormat each return the wrapper and calls
 * can chain; Clear sets Length to zero, which empties the text but keeps the allocated capacity.
 */
using System.Text;

public class UStringBuilder
{
    private StringBuilder builder;

    public UStringBuilder(int capacity)
    {
        builder = new StringBuilder(capacity);
    }

    public UStringBuilder Clear()
    {
        builder.Length = 0;
        return this;
    }

    public UStringBuilder Append(string value)
    {
        builder.Append(value);
        return this;
    }

    public UStringBuilder AppendFormat(string format, params object[] args)
    {
        builder.AppendFormat(format, args);
        return this;
    }

    public override string ToString()
    {
        return builder.ToString();
    }
}
