/*
 * Checks the static FilterKendoGrid translations from grid filter text to SQL condition strings,
 * and the ToDataTable list extension, by comparing exact output. CreateFilterQuery serves report
 * columns: text columns are wrapped in trim(upper(...)) on both sides, while columns such as Age
 * and the time stamps are compared raw. CreateFilterQueryEscalation builds the same conditions but
 * prefixes each column with its table and maps some grid names to other columns. The expected
 * strings keep the exact spacing the code produces, so any change in whitespace fails these tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using NORROFEN.Controllers;
using NORROFEN.Models.FilterKendoGrid;
using Xunit;

namespace NORROFEN.Tests
{
    // The grid filter text (column~operator~value~and|or~...) that the report and escalation pagers
    // turn into the SQL condition the back end applies.
    public class FilterKendoGridTests
    {
        /// <summary>
        /// For contains on a text column the apostrophe is dropped from the value, so O'Neil
        /// becomes '%ONeil%'. For eq the value is quoted instead, as the literal test below shows.
        /// </summary>
        [Theory]
        [InlineData("DealerDealerName~contains~O'Neil", "trim(upper(DealerDealerName)) like trim(upper('%ONeil%'))")]
        [InlineData("DealerDealerName~doesnotcontain~abc", "trim(upper(DealerDealerName)) not like trim(upper('%abc%'))")]
        [InlineData("DealerDealerName~startswith~abc", "trim(upper(DealerDealerName)) like trim(upper('abc%'))")]
        [InlineData("DealerDealerName~endswith~abc", "trim(upper(DealerDealerName)) like trim(upper('%abc'))")]
        [InlineData("TicketStatusAlias~eq~'Open'", "trim(upper(TicketStatusAlias)) =trim(upper('Open'))")]
        [InlineData("TicketStatusAlias~neq~'Open'", "trim(upper(TicketStatusAlias)) <>trim(upper('Open'))")]
        [InlineData("Age~contains~12", "Age like '%12%'")]
        [InlineData("DefaultSlaTime~startswith~4", "DefaultSlaTime like'4%'")]
        [InlineData("time_stamps_status_3~endswith~00", "time_stamps_status_3 like '%00'")]
        [InlineData("vehicle_instalation_date~doesnotcontain~2019", "vehicle_instalation_date not like '%2019%'")]
        [InlineData("Age~gte~3", "Age >=3")]
        public void Report_filter_operator_becomes_its_condition(string filter, string expected)
        {
            Assert.Equal(expected, FilterKendoGrid.CreateFilterQuery(filter));
        }

        [Fact]
        public void Report_filters_are_joined_with_their_logic_and_groups_open_a_bracket()
        {
            // Conditions are joined with the logic word between them, and lt on a raw column gives
            // Age <5, with no space before the value.
            Assert.Equal("trim(upper(TicketStatusAlias)) =trim(upper('Open')) and Age <5",
                FilterKendoGrid.CreateFilterQuery("TicketStatusAlias~eq~'Open'~and~Age~lt~5"));
            Assert.Equal("(trim(upper((DealerDealerName))) =trim(upper('A')) or trim(upper(DealerDealerName))) =trim(upper('B')))",
                FilterKendoGrid.CreateFilterQuery("(DealerDealerName)~eq~'A'~or~DealerDealerName)~eq~'B')"));
        }

        // A value reaches the condition only as one literal: a name with an apostrophe is quoted, its ' doubled.
        [Fact]
        public void A_filter_value_becomes_one_literal()
        {
            Assert.Equal("trim(upper(DealerDealerName)) =trim(upper('O''Neil'))", FilterKendoGrid.CreateFilterQuery("DealerDealerName~eq~O'Neil"));
            // The escalation variant looks dealer_name up on the _dealer table and applies the
            // same quoting as the report variant.
            Assert.Equal("trim(upper(_dealer.dealer_name)) <>trim(upper('O''Neil'))", FilterKendoGrid.CreateFilterQueryEscalation("dealer_name~neq~O'Neil"));
        }

        /// <summary>
        /// dealer_name_id maps to the escalation level's own dealer_name column, while dealer_name
        /// maps to _dealer.dealer_name. alarm_age is compared raw, without trim or upper.
        /// </summary>
        [Theory]
        [InlineData("alarm_age~gt~2", "alarm_escalation_escalationlevel.alarm_age >2")]
        [InlineData("dealer_name_id~contains~Motors", "trim(upper(alarm_escalation_escalationlevel.dealer_name)) like trim(upper('%Motors%'))")]
        [InlineData("dealer_name~eq~'Central'", "trim(upper(_dealer.dealer_name)) =trim(upper('Central'))")]
        [InlineData("organization_name~startswith~North", "trim(upper(organization_organization.organization_name)) like trim(upper('North%'))")]
        [InlineData("level_name~neq~'L1'", "trim(upper(alarm_escalation_escalationlevel.level_name)) <>trim(upper('L1'))")]
        public void Escalation_filter_names_the_table_of_its_column(string filter, string expected)
        {
            Assert.Equal(expected, FilterKendoGrid.CreateFilterQueryEscalation(filter));
        }

        /// <summary>
        /// Count is a nullable int, so the test can show how ToDataTable types a Nullable&lt;T&gt;
        /// property and stores its null.
        /// </summary>
        private class Row
        {
            public string Name { get; set; }
            public int? Count { get; set; }
        }

        [Fact]
        public void List_becomes_a_table_with_a_column_per_property()
        {
            // The table is named after the element type and has one column per property, in
            // declaration order. A Nullable<int> property gets column type int, and its null value
            // is stored as DBNull.Value.
            DataTable table = new List<Row> { new Row { Name = "a", Count = 2 }, new Row { Name = "b", Count = null } }.ToDataTable();

            Assert.Equal("Row", table.TableName);
            Assert.Equal(new[] { "Name", "Count" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
            Assert.Equal(typeof(int), table.Columns["Count"].DataType);
            Assert.Equal(2, table.Rows[0]["Count"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["Count"]);
        }
    }
}
