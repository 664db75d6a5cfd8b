namespace BackEnd;

/// <summary>Api/Global: states, cities, languages and the typed short lists.</summary>
public static class GlobalEndpoints
{
    private const string StateColumns = "CAST(state_id AS TEXT) AS StateId, state_alias AS StateAlias";

    public static void Register()
    {
        Func<Req, object> states = _ => Db.Query("SELECT " + StateColumns + " FROM state ORDER BY state_alias");
        Routes.Add("POST", "Api/Global", "state", true, states);

        Func<Req, object> cities = req => Db.Query(
            "SELECT s.state_id AS StateId, s.state_alias AS StateAlias, CAST(c.city_id AS TEXT) AS CityId, c.city_name AS CityName " +
            "FROM city c JOIN state s ON s.state_id = c.state_id WHERE c.state_id = @p0 ORDER BY c.city_name", req.Long("StateId"));
        Routes.Add("POST", "Api/Global", "state&city", true, cities);

        // The states of a region.
        Routes.Add("POST", "Api/Global", "state&state1&state2", true, req => Db.Query(
            "SELECT " + StateColumns + " FROM state WHERE region_id = @p0 ORDER BY state_alias", req.Long("Id")));

        Routes.Add("POST", "Api/Global", "Language", false, _ => Db.Query(
            "SELECT id AS Id, language_name AS LanguageName, language_alias AS LanguageAlias FROM language ORDER BY id"));

        // The typed short lists: Type names the list (TollFree, warranty, Reasonfordealer, ...); all
        // gives every reason and dropdown the reason types.
        Routes.Add("POST", "Api/Global", "Type", false, req => req["Type"].ToLowerInvariant() == "all" ? InventoryEndpoints.Reasons()
            : req["Type"].ToLowerInvariant() == "dropdown" ? InventoryEndpoints.ReasonTypes() : Db.Query(
            "SELECT r.id AS Id, r.reason_name AS ReasonName, r.reason_alias AS ReasonAlias, CAST(r.type_id AS TEXT) AS TypeId, t.type_alias AS TypeAlias " +
            "FROM reason r JOIN reason_type t ON t.type_id = r.type_id WHERE lower(t.type_alias) = lower(@p0) AND r.is_deleted = 0 ORDER BY r.id", req["Type"]));
    }
}
