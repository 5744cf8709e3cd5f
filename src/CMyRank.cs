/// <summary>
/// Holds one rank entry, made of a kind byte, a course ID and nation and world ranks, all of which
/// Clear sets to zero.
/// </summary>
internal class CMyRank  {
    public byte m_bKind;
    public uint m_dwCourseID;
    public uint m_dwNationRank;
    public uint m_dwWorldRank;
    
    public        CMyRank() {
        Clear();
    }

    /// <summary>
    /// Stores the four arguments as given, with no range checks.
    /// </summary>
    public        CMyRank(byte bKind, uint dwCourseID, uint dwNationRank, uint dwWorldRank) {
        this.m_bKind = bKind;
        this.m_dwCourseID = dwCourseID;
        this.m_dwNationRank = dwNationRank;
        this.m_dwWorldRank = dwWorldRank;
    }

    /// <summary>
    /// Lets an instance be reset and reused; the default constructor calls it so new entries start
    /// at zero.
    /// </summary>
    public void         Clear() {
        m_bKind = 0;
        m_dwCourseID = 0;
        m_dwNationRank = 0;
        m_dwWorldRank = 0;
    }

    
};
