/*
 * Shared base for equipment items and materials, holding counts, price, position, an inventory
 * limit and an image name, plus an ordering for sorting. CompareTo orders entries by ascending id,
 * and for equal ids it puts the larger gainedNumber first.
 */
using System;

namespace Game.BusinessEntities
{
    public class BEEquipmentItemOrMaterial :BEBusinessEntity, IComparable
    {

        public int mItemCarryGroupId;
        public int position;
        public int price;
        public int requiredNumber;
        public int gainedNumber;
        public int maximumInventoryNumber;
        public int typeForItemComposeOnly = 1;
        public string image;
		public BEEquipmentItemOrMaterial ()
		{
			
		}

        /// <summary>
        /// For example, two entries with id 4 and gained counts of 5 and 3 compare as -1, so the
        /// entry with 5 sorts first. A null argument, or one that is not this type, makes another
        /// null. The resulting exception is rethrown as a plain Exception carrying only the
        /// message.
        /// </summary>
        public int CompareTo(object obj)
        {
            try
            {
                BEEquipmentItemOrMaterial another = obj as BEEquipmentItemOrMaterial;
                if (this.id > another.id)
                    return 1;
                else if (this.id == another.id)
                {
                    if (this.gainedNumber > another.gainedNumber)
                        return -1;
                    else if (this.gainedNumber < another.gainedNumber)
                        return 1;
                    else return 0;
                }
                else
                    return -1;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
