/// <summary>
/// Two depth view modes: separate source readers, or one multi-source reader.
/// </summary>
public enum DepthViewMode { SeparateSourceReaders, MultiSourceReader };
