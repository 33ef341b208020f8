/*
 * Plain holder for one bag stack: name, item ID, count and page.
 */
namespace Assets.Src.SG.M.MPackages.Domain
{
    public class Goods
    {
        public string Name { get; set; }

        public int ItemID { get; set; }

        public int Number { get; set; }

        public GoodsSpaceType Space { get; set; }
    }
}
