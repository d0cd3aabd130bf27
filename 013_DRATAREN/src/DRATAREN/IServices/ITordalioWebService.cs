/*
 * Synchronous lookups of series summaries, series detail, a single product and language-specific
 * i18n data.
 */
using DRATAREN.DTOs;

namespace DRATAREN.IServices
{
    public interface ITordalioWebService
    {
        SeriesDto GetSeriesSummaryList();

        SeriesDto GetSeriesDetail(string seriesId);

        ProductDto GetProduct(string productId);

        I18nDto GetI18n(string lang);
    }
}
