/*
 * Turns the EQUIP items of a PlayerDTO into one Equip object per unit held.
 */
using System.Collections.Generic;
using Assets.Src.SG.M.MEquip.Domain;
using Assets.Src.SG.Server.DTO;

namespace Assets.Src.SG.M.MEquip
{
    /// <summary>
    /// 仓库中的装备，来自服务器回复的PlayerDTO中kind为EQUIP的物品，每件一个
    /// </summary>
    public class EquipService
    {
        public EquipService()
        {
            StorageEquipList = new List<Equip>();
        }

        /// <summary>
        /// Assigned once in the constructor and refilled in place by Load, so a caller holding this
        /// list sees every reload.
        /// </summary>
        public List<Equip> StorageEquipList { get; private set; }

        /// <summary>
        /// 用PlayerDTO重新加载；为空时清空
        /// </summary>
        public void Load(PlayerDTO dto)
        {
            StorageEquipList.Clear();
            if (dto == null || dto.items == null)
            {
                return;
            }
            foreach (var item in dto.items)
            {
                if (item.kind != "EQUIP")
                {
                    continue;
                }
                // An item with number 3 adds three Equip objects with the same name and ID; zero
                // or a negative number adds none.
                for (long i = 0; i < item.number; i++)
                {
                    var equip = new Equip();
                    equip.Name = item.name;
                    equip.ItemID = item.itemID;
                    StorageEquipList.Add(equip);
                }
            }
        }
    }
}
