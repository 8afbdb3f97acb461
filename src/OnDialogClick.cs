/// <summary>
/// 对话框按钮点击回调，flag 表示点击的按钮。
/// </summary>
public delegate void OnDialogClick(int flag);
