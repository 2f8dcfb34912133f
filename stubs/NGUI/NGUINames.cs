// Stand-in for NGUI types (a plug-in not shipped here) named only in the generated xLua delegate signatures.
using UnityEngine;

public class UIDrawCall
{
    public enum ShadowMode
    {
    }

    public enum Clipping
    {
    }

    public delegate void OnRenderCallback(Material mat);
}

public class BetterList<T> { }
public class BMFont { }
public class BMGlyph { }
public class BMSymbol { }
public class ByteReader { }
public interface INGUIAtlas { }
public interface INGUIFont { }
public class UISpriteData { }

public class NGUIText
{
    public enum Alignment
    {
    }

    public enum SymbolStyle
    {
    }

    public class GlyphInfo
    {
    }
}

public class UISpriteCollection
{
    public struct Sprite
    {
    }
}

public class InvBaseItem
{
    public enum Slot
    {
    }
}

public class InvStat
{
    public enum Identifier
    {
    }
}

public class InvGameItem { }
public class InvDatabase { }
