/*
 * Holds the fixed endpoint addresses used by the HttpComp classes: login, user, artist, hut,
 * message and live requests each post to their own entry. There is also an image upload address
 * and the UmengChanel value. All are static readonly and fixed when the type is initialized.
 */
using UnityEngine;

public static class ServerURL
{
    public static readonly string UmengChanel = "Drarivel";
    public static readonly string LoginURL = "http://api.service.example:7070/web/login";
    public static readonly string UserURL = "http://api.service.example:7070/web/user";
    public static readonly string ArtistURL = "http://api.service.example:7070/web/star";
    public static readonly string HutURL = "http://api.service.example:7070/web/hut";
    public static readonly string PostImage = "http://resource.service.example:8084/family.resource/headUrl/doUploadImg";
    public static readonly string Message = "http://api.service.example:7070/web/interActiveRpc";
    public static readonly string LiveURL = "http://live.service.example:3001/live";
}
