/// <summary>
/// Six keys numbered 0 to 5, with an R and a T key for each of three groups.
/// </summary>
public enum BEParamValueKey
{
    SKILL_R_POS = 0,
    SKILL_T_POS = 1,
    SKILL_R_FC_POS = 2,
    SKILL_T_FC_POS = 3,
    SKILL_R_BC_POS = 4,
    SKILL_T_BC_POS = 5,
}
