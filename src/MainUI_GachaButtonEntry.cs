/*
 * Fills one gacha button from a price row. It resolves the consumed item from master data, then
 * sets the item icon and the single or multi draw art. It also shows the cost and picks the paid
 * or free button art based on the item type. If the item id is not found in master data, nothing
 * on the button is changed.
 */
using Models;
using UnityEngine.UI;
using UnityEngine;

public class MainUI_GachaButtonEntry : UIEntry<MasterData_GachaPrice>
{
    public Sprite FreeGachaSprite;
    public Sprite PayGachaSprite;
    public Sprite SingleGachaSprite;
    public Sprite MultiGachaSprite;
    //----------------------------------
    // UIの各パーツ参照
    //----------------------------------
    public Button Button;
    public Image GachaTypeImage;
    public Image ItemIcon;
    public Text ValueText;

    /// <summary> ガチャコスト情報 (masterガチャ価格) の取得／設定プロパティ </summary>
    public MasterData_GachaPrice GachaPrice { get; private set; }

    /// <summary>
    /// Called with the price row this entry displays. All visible values come from the model and
    /// the master-data item it references.
    /// </summary>
    public override void OnInitialize(MasterData_GachaPrice model)
    {
        //----------------------------------
        // ガチャコスト種別（コンシュームアイテム）情報の取得と設定
        //----------------------------------
        MasterData_Item item = MonoSingleton<WebModelData>.GetInstance.MasterData.Items.GetItemForItemID(model.ConsumeItem);
        // An unknown ConsumeItem leaves the button's previous icon, text and sprites untouched.
        if (item != null)
        {
            //---------------------------------
            // コンシュームアイテムの種類に応じたアイコンをセット
            //---------------------------------
            ItemIcon.sprite = SimpleSingleton<CommonRessourceHolder>.GetInstance.GetIconForItemType(item.Item);

            //---------------------------------
            // ガチャ種別（単発／マルチ）に応じたアートをセット
            //---------------------------------
            GachaTypeImage.sprite = (model.draw_count == 1) ? SingleGachaSprite : MultiGachaSprite;
            
            //----------------------------------
            // ガチャコスト単価の設定
            //----------------------------------
            // ガチャコスト単価値の設定
            ValueText.text = model.consume_num.ToString();

            //----------------------------------
            // 無料／有料ボタンアート変更
            //----------------------------------
            int itemCnt = 0;
            //---------------------------------
            // ガチャコスト種別（アイテムまたは有料石）の取得
            //---------------------------------
            if (item.Item == MasterData_Item.Items.PaidPurchaseItem ||
                item.Item == MasterData_Item.Items.FreePurchaseItem)
            {
                //----------------------------------
                // 呪力持ち合わせ金額情報に対応した無料／有料ボタンアートの変更
                //----------------------------------
                itemCnt = MonoSingleton<WebModelData>.GetInstance.UserInfos.GetTotalPurchaseItemCount();
                // Both the paid and the free purchase item use the paid button art. Their count is
                // the combined purchase-item total, not the count of one item.
                Button.image.sprite = PayGachaSprite;
            }
            else
            {
                //----------------------------------
                // ガチャコスト種別毎の所持数情報の取得
                //----------------------------------
                itemCnt = MonoSingleton<WebModelData>.GetInstance.UserInfos.GetItemCount(item.Item);
                // Any other consumable item is treated as a free draw, and its owned count is read
                // per item type.
                Button.image.sprite = FreeGachaSprite;
            }
        }
    }
}
