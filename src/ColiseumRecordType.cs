/// <summary>
/// Two record kinds numbered 1 and 2, so no member has the default value 0.
/// </summary>
internal enum ColiseumRecordType
{
    PERSON = 1,
    ALL = 2,
}
