/*
 * Plain holder for one stored equipment piece's name and item ID.
 */
namespace Assets.Src.SG.M.MEquip.Domain
{
    public class Equip
    {
        public string Name { get; set; }

        public int ItemID { get; set; }
    }
}
