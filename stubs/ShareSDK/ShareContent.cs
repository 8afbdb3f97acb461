// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d): ShareContent, the fields of a share and per-platform replacements.
using System.Collections;
using System.Collections.Generic;

namespace cn.sharesdk.unity3d
{
    public class ShareContent
    {
        readonly Hashtable fields = new Hashtable();
        readonly Dictionary<PlatformType, ShareContent> customized = new Dictionary<PlatformType, ShareContent>();

        public void SetTitle(string title)
        {
            fields["title"] = title;
        }

        public void SetText(string text)
        {
            fields["text"] = text;
        }

        public void SetUrl(string url)
        {
            fields["url"] = url;
        }

        public void SetImagePath(string imagePath)
        {
            fields["imagePath"] = imagePath;
        }

        public void SetImageUrl(string imageUrl)
        {
            fields["imageUrl"] = imageUrl;
        }

        public void SetTitleUrl(string titleUrl)
        {
            fields["titleUrl"] = titleUrl;
        }

        public void SetComment(string comment)
        {
            fields["comment"] = comment;
        }

        public void SetSite(string site)
        {
            fields["site"] = site;
        }

        public void SetSiteUrl(string siteUrl)
        {
            fields["siteUrl"] = siteUrl;
        }

        public void SetObjectID(string objectId)
        {
            fields["objectID"] = objectId;
        }

        public void SetEmotionPath(string emotionPath)
        {
            fields["emotionPath"] = emotionPath;
        }

        public void SetShareType(int shareType)
        {
            fields["shareType"] = shareType;
        }

        /// <summary>
        /// The content to share instead of this one on that platform.
        /// </summary>
        public void SetShareContentCustomize(PlatformType platform, ShareContent content)
        {
            customized[platform] = content;
        }

        /// <summary>
        /// The fields shared on the platform: this content's, with those of its customized content
        /// for the platform put over them.
        /// </summary>
        public Hashtable GetShareParamsForPlatform(PlatformType platform)
        {
            Hashtable result = new Hashtable(fields);
            ShareContent custom;
            if (customized.TryGetValue(platform, out custom) && custom != null)
            {
                foreach (DictionaryEntry entry in custom.fields)
                {
                    result[entry.Key] = entry.Value;
                }
            }
            return result;
        }
    }
}
