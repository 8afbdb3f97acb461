/*
 * Holds one message board entry: the raw JSON plus the uid, message id and username read from it
 * at construction, with isDeleted starting false and reportStatus starting at -1.
 */
using LitJson;
public class MessageBoardVo
{
    public JsonData json;
    public string uid;
    public string userName;
    public bool isDeleted;
    public int msgId;
    public int reportStatus = -1;

    public MessageBoardVo(JsonData json)
    {
        this.json = json;
        uid = json["uid"].ToString();
        msgId = int.Parse(json["message_id"].ToString());
        userName = json["username"].ToString();
    }
}
