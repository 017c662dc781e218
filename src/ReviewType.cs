/// <summary>
/// レビューの選択 ("レビュー" に int で保存。0 は未回答)
/// </summary>
public enum ReviewType
{
    Review = 1,
    NotReview = 2
}
