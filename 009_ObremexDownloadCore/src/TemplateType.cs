namespace Obremex.Download.Core
{
    /// <summary>
    /// 模板类型。Each template file picks its own spelling, so several names stand for one kind;
    /// Custom and Expert decide how CustomTemplate.SaveToXml writes a template.
    /// </summary>
    public enum TemplateType
    {
        Album,
        AI,
        Official,
        Site,
        Public,
        PyScript,
        Sets,
        Photo,
        PhotoSite,
        PhotoAlbum,
        Photo_Album,
        Open,
        Image,
        Gallery,
        Expert,
        Custom,
        Collect,
        Search,
        TaoBao,
        TemWebSite,
        TYPE_WEBPAGE,
        Electronic_Commerce,
        相册,
        专辑,
        专辑图片,
        图片,
        图片站点,
        站点,
        任务类
    }
}
