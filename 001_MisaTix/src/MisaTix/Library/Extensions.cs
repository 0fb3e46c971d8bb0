namespace MisaTix.Library
{
    public static class Extensions
    {
        /// <summary>
        /// NGUI colour tag for a relation; the caller closes it with "[-]".
        /// </summary>
        public static string GetMarkup(this RelationType relation)
        {
            switch (relation)
            {
                case RelationType.SELF:
                    return "[3399ff]";
                case RelationType.FRIEND:
                    return Markup.Green;
                case RelationType.Enemy:
                case RelationType.OwnedByEnemy:
                    return Markup.Red;
                default:
                    return "[ffff00]";
            }
        }

        /// <summary>
        /// Starport price of one unit; dearer resources are rarer.
        /// </summary>
        private static int UnitPrice(ResourceType type)
        {
            switch (type)
            {
                case ResourceType.Organic:
                    return 30;
                case ResourceType.Gas:
                    return 40;
                case ResourceType.Radioactives:
                    return 60;
                case ResourceType.DarkMatter:
                    return 100;
                default:
                    return 20;
            }
        }

        public static int BuyCost(this ResourceType type, int quantity)
        {
            return UnitPrice(type) * quantity;
        }

        /// <summary>
        /// A starport pays half the buy price.
        /// </summary>
        public static int SellValue(this ResourceType type, int quantity)
        {
            return UnitPrice(type) * quantity / 2;
        }

        /// <summary>
        /// Research units a quantity gives: one per 20 credits of buy price.
        /// </summary>
        public static int ResearchUnitValue(this ResourceType type, int quantity)
        {
            return UnitPrice(type) * quantity / 20;
        }
    }
}
