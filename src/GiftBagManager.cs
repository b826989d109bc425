/*
 * Redeems gift codes. An empty or null code shows a prompt. Otherwise the first GiftCode row whose
 * Code matches exactly, case and spaces included, sets that row's pack on the bag popup and pops
 * it in; if no row matches, an invalid-code notice is shown.
 */
namespace Sunny
{
    /// <summary>
    /// 客服礼包码兑换礼包
    /// </summary>
    public static class GiftBagManager
    {
        private const string EmptyCode = "请输入礼包码";
        private const string WrongCode = "礼包码无效";

        public static void DoGiveBag(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                UINotify.Show(EmptyCode);
                return;
            }
            foreach (GiftCode one in CsvTable<GiftCode>.GetTable().Values)
            {
                if (one.Code == code)
                {
                    UIBagPopup bag = UIManager.GetUI<UIBagPopup>();
                    bag.packID = one.PackID;
                    WindowPop.instance.PopIn(bag.gameObject);
                    return;
                }
            }
            UINotify.Show(WrongCode);
        }
    }
}
