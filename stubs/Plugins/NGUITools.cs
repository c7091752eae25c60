// Stands in for NGUI's NGUITools (filled in as files call it).
public static class NGUITools { }
