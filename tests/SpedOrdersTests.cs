/*
 * Builds freight orders, their incoming orders, hauliers and driver evaluations with direct SQL
 * inserts, then checks that Common's list and item classes read them back linked together. Each
 * test names its rows with Unique and picks them out by id, car or name among whatever else the
 * database holds. The order test also writes a status back and reads who made the change.
 */
using System;
using System.Linq;
using Common;
using Xunit;
using static Common.CommonObjects;
using static Common.SpedUtils;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// Common's freight-forwarding model (SpedUtils): orders by car and the incoming orders they carry, hauliers and
    /// their cars, drivers' evaluations.
    /// </summary>
    public class SpedOrdersTests
    {
        private static readonly Localizer L = new Localizer();


        [Fact]
        public void ACarsOrderCarriesAnIncomingOrderWithTheirLines()
        {
            DB_CP db = NewDb();
            string name = Unique("Iti");
            int car = Insert($"insert into etuser.car (spz, nazev) values ('{name}', '{name}')");
            int other = Insert($"insert into etuser.car (spz) values ('{name}x')");
            int inLine = Insert($"insert into etuser.sped_codelist (list, name, \"desc\") values ('orderinline', '{name}in', 'in')");
            int outLine = Insert($"insert into etuser.sped_codelist (list, name, \"desc\") values ('ordersline', '{name}out', 'out')");
            // The admin user's id is looked up by cid, so the order can name a user and the status
            // change below can be made as that user.
            int admin = new ETSQLClass().GetScalar(db, "select id from etuser.users where cid = 'admin'").ToInt32();
            int order = Insert("insert into etuser.sped_order (name, id_car, id_order_out_line, date_from, date_to, id_user) " +
                $"values ('{name}', {car}, {outLine}, '2021-03-01 06:00', '2021-03-01 18:00', {admin})");
            // A second order on another car. Orders for the first car must still hold just one,
            // which Single below checks.
            Insert($"insert into etuser.sped_order (name, id_car) values ('{name}x', {other})");
            int customer = Insert($"insert into etuser.sped_customer (name) values ('{name}c')");
            int orderIn = Insert("insert into etuser.sped_order_in (name, id_order_out, id_order_in_line, id_customer, date_from, date_to) " +
                $"values ('{name}in', {order}, {inLine}, {customer}, '2021-03-01 06:00', '2021-03-01 18:00')");
            // A work row on the order. OrderWorks reads the incoming order's name and its
            // customer's name through it.
            Insert($"insert into etuser.sped_order_work (id_order, id_order_in, work_code, date) values ({order}, {orderIn}, 'L', '2021-03-01 06:00')");

            OrderInfo o = new Orders(db, L, car).Single();
            Assert.Equal((order, name, car, name, outLine, "Administrator"), (o.ID, o.Name, o.CarID, o.CarSpz, o.IdOrderOutLine, o.UserName));
            Assert.Equal((name + "in", name + "c"), new OrderWorks(db, L, order, false).Select(w => (w.OrderInName, w.OrderInCustomer)).Single());
            // The status its terminal reported is saved with the order's short number, and who changed it
            o.Status = OrderInfo.STATUS.SentOK_1 | OrderInfo.STATUS.Accepted_4;
            o.IdOrderShort = 12;
            // A separate connection with UserID set to admin saves the status, so the last change
            // is read back under the admin's user name.
            DB_CP asAdmin = NewDb();
            asAdmin.UserID = admin;
            o.SaveStatus(asAdmin);
            OrderInfo saved = new OrderInfo(db, L, order);
            Assert.Equal((o.Status, 12, "Administrator"), (saved.Status, saved.IdOrderShort, saved.UserNameLastChange));
            // The incoming orders are listed once by order, with -1 in the car's place, and once
            // by car. Both ways must yield the same single row.
            foreach (COrdersIn list in new[] { new COrdersIn(db, L, null, -1, order), new COrdersIn(db, L, null, car) })
            {
                COrderIn i = list.Single();
                Assert.Equal((orderIn, name + "in", order, car, name), (i.Id, i.Name, i.IdOrderOut, i.IdCar, i.NameCar));
                // A code-list entry prints as its name, then " - ", then its description.
                Assert.Equal(name + "in - in", new COrderInLines(db, L).Find(i.IdOrderInLine).ToString());
                Assert.Equal(name + "out - out", new COrderOutLines(db, L).Find(i.IdOrderOutLine).ToString());
            }
        }

        [Fact]
        public void HauliersAreListedWithTheirCars()
        {
            DB_CP db = NewDb();
            string name = Unique("Haulier");
            int haulier = Insert($"insert into etuser.sped_customer (name, ic, haulier) values ('{name}', '123', true)");
            int customer = Insert($"insert into etuser.sped_customer (name) values ('{name}c')");
            int car = Insert($"insert into etuser.sped_haulier_car (id_sped_customers, spz, name) values ({haulier}, '{name}', 'Tatra')");

            CHauliers hauliers = new CHauliers(db, L);
            Assert.Equal((name, "123"), (hauliers.Find(haulier).Name, hauliers.Find(haulier).Ic));
            // The plain customer has no haulier flag, so it is not among the hauliers and its
            // index is -1.
            Assert.Equal(-1, hauliers.GetIndexById(customer));
            CHaulierCar c = new CHaulierCars(db, L).Find(car);
            Assert.Equal((haulier, name, "Tatra"), (c.IdHaulier, c.Spz, c.Name));
        }

        [Fact]
        public void ADriversEvaluationIsSavedReadAndDeleted()
        {
            DB_CP db = NewDb();
            string name = Unique("Eval");
            int driver = Insert($"insert into etuser.driver (surname) values ('{name}')");
            int car = Insert($"insert into etuser.car (spz) values ('{name}')");
            int zpv = Insert($"insert into etuser.sped_zpvnd (name, id_car, date_begin, date_end) values ('{name}', {car}, '2021-03-01', '2021-03-05')");
            int grade = Insert($"insert into etuser.driver_evaluation (evaluation, name) values (3, '{name}')");

            // The history row joins the driver, the grade row and the sped_zpvnd row. Reading it
            // back brings the grade's value and name and that row's name.
            new DriverEvaluationHistory(db) { IdZpv = zpv, IdDriver = driver, IdEvaluation = grade, Note = "on time", IdUser = -1 }.Save();
            DriverEvaluationHistory h = new DriverEvaluationHistories(db, zpv).Single();
            Assert.Equal((driver, 3, name, "on time", name), (h.IdDriver, h.Evaluation, h.EvaluationName, h.Note, h.ZpvndName));
            Assert.Equal(3, new DriverEvaluations(db).Find(grade).Evaluation);
            DriverEvaluationHistories report = new DriverEvaluationHistories();
            // A report for the driver over a range that covers the sped_zpvnd row's dates finds
            // the same history row.
            report.LoadReport(db, driver, new DateTime(2021, 3, 1), new DateTime(2021, 3, 31));
            Assert.Equal(h.Id, report.Single().Id);

            h.Delete();
            // Delete removes the row from the database, not only from the loaded list: a fresh
            // list for zpv is empty.
            Assert.Empty(new DriverEvaluationHistories(db, zpv));
        }
    }
}
