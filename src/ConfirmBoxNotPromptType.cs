/// <summary>
/// Two prompt kinds, where EMPTY is the default zero value.
/// </summary>
internal enum ConfirmBoxNotPromptType
{
    EMPTY = 0,
    UPGRADE_LEADER_SHIP = 1,
}
