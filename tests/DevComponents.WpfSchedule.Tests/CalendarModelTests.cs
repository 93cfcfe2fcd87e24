/*
 * Exercises CalendarModel on its own. It covers which appointments GetDay returns for a date, and
 * how a WorkWeek's appointments join and leave the model with it. It also covers how IsContinueJob
 * batches change notices, WorkDays and Owners lookups with sub-property notices, and the timed
 * reminder and start-time events. The timed tests wait on a ManualResetEvent with a long timeout.
 * They then sleep briefly, so a wrongly raised extra event has time to arrive before the list is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using DevComponents.WpfSchedule.Model;
using Xunit;

namespace DevComponents.WpfSchedule.Tests
{
    public class CalendarModelTests
    {
        [Fact]
        public void GetDayHoldsTheAppointmentsThatTakePlaceThatDay()
        {
            CalendarModel model = new CalendarModel();
            Appointment meeting = new Appointment(new DateTime(2009, 9, 9, 8, 0, 0), new DateTime(2009, 9, 9, 17, 0, 0), "Meeting");
            Appointment trip = new Appointment(new DateTime(2009, 9, 8, 20, 0, 0), new DateTime(2009, 9, 11, 10, 0, 0), "Trip");
            Appointment nextDay = new Appointment(new DateTime(2009, 9, 10, 0, 0, 0), new DateTime(2009, 9, 10, 1, 0, 0), "Next day");
            model.Appointments.Add(meeting);
            model.Appointments.Add(trip);
            model.Appointments.Add(nextDay);

            // GetDay drops the time of its argument. An appointment belongs to the day when its
            // span overlaps it, so the trip that starts the evening before counts, while the one
            // starting at midnight of the next day does not.
            Day day = model.GetDay(new DateTime(2009, 9, 9, 15, 30, 0));

            Assert.Equal(new DateTime(2009, 9, 9), day.DayDate);
            Assert.Equal(new[] { meeting, trip }, day.Appointments.ToArray());
            Assert.False(meeting.IsMultiDayOrAllDayEvent);
            // A span that crosses midnight counts as multi-day; one inside a single day does not.
            Assert.True(trip.IsMultiDayOrAllDayEvent);
        }

        [Fact]
        public void WorkWeekAppointmentsAreTheModelsWhileTheWorkWeekIsInIt()
        {
            CalendarModel model = new CalendarModel();
            WorkWeek week = new WorkWeek("Week");
            Appointment first = new Appointment(new DateTime(2009, 9, 9, 8, 0, 0), new DateTime(2009, 9, 9, 17, 0, 0), "First");
            week.Appointments.Add(first);
            model.WorkWeeks.Add(week);
            Appointment second = new Appointment(new DateTime(2009, 9, 10, 8, 0, 0), new DateTime(2009, 9, 10, 17, 0, 0), "Second");
            // second is added after the week joins the model and still shows up, so the model
            // follows later changes to a joined week's list and sets Calendar on them.
            week.Appointments.Add(second);

            Assert.Equal(new[] { first }, model.GetDay(new DateTime(2009, 9, 9)).Appointments.ToArray());
            Assert.Equal(new[] { second }, model.GetDay(new DateTime(2009, 9, 10)).Appointments.ToArray());
            Assert.Same(model, second.Calendar);

            // Removing the week takes its appointments out of the model and clears their Calendar
            // to null.
            model.WorkWeeks.Remove(week);
            Assert.Empty(model.GetDay(new DateTime(2009, 9, 9)).Appointments);
            Assert.Null(first.Calendar);
        }

        [Fact]
        public void BatchOfChangesIsReportedOnceWhenTheJobEnds()
        {
            CalendarModel model = new CalendarModel();
            List<string> changes = new List<string>();
            model.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            model.Appointments.Add(new Appointment(DateTime.Today, DateTime.Today.AddHours(1), "a"));
            // Outside a batch, one change to Appointments raises PropertyChanged once with
            // AppointmentsPropertyName.
            Assert.Equal(new[] { CalendarModel.AppointmentsPropertyName }, changes);

            changes.Clear();
            // While IsContinueJob is true, adds and removes raise nothing; setting it back to
            // false raises one notice for the whole batch, here for two changes.
            model.IsContinueJob = true;
            model.Appointments.Add(new Appointment(DateTime.Today, DateTime.Today.AddHours(1), "b"));
            model.Appointments.RemoveAt(0);
            Assert.Empty(changes);
            model.IsContinueJob = false;
            Assert.Equal(new[] { CalendarModel.AppointmentsPropertyName }, changes);
        }

        [Fact]
        public void WorkDaysAndOwnersAreFoundByTheirKeys()
        {
            CalendarModel model = new CalendarModel();
            // WorkDays is indexed by DayOfWeek, and a new model has Friday but not Saturday; a day
            // without work hours reads as null rather than throwing.
            Assert.NotNull(model.WorkDays[DayOfWeek.Friday]);
            Assert.Null(model.WorkDays[DayOfWeek.Saturday]);

            List<SubPropertyChangedEventArgs> sub = new List<SubPropertyChangedEventArgs>();
            model.SubPropertyChanged += (s, e) => sub.Add(e);
            Owner owner = new Owner("mine");
            model.Owners.Add(owner);
            Assert.Same(owner, model.Owners["mine"]);
            // An owner name that is not in the list also reads as null.
            Assert.Null(model.Owners["other"]);

            // Changes inside owned objects reach the model as SubPropertyChanged, with Source the
            // changed object and the inner PropertyChanged arguments carried along.
            owner.DisplayName = "My calendar";
            Assert.Contains(sub, e => e.Source == owner && e.PropertyChangedArgs.PropertyName == Owner.DisplayNamePropertyName);
            model.WorkDays[DayOfWeek.Monday].WorkStartTime = new WorkTime(9, 0);
            Assert.Contains(sub, e => e.Source is WorkDay && e.PropertyChangedArgs.PropertyName == "WorkStartTime");
        }

        [Fact]
        public void DueReminderIsReportedByTheModelAndDismissedOneIsNot()
        {
            CalendarModel model = new CalendarModel();
            Appointment appointment = new Appointment(DateTime.Now.AddMinutes(10), DateTime.Now.AddMinutes(40), "Call");
            Reminder due = new Reminder(DateTime.Now.AddMilliseconds(200));
            Reminder dismissed = new Reminder(DateTime.Now.AddMilliseconds(100));
            appointment.Reminders.Add(due);
            appointment.Reminders.Add(dismissed);
            // dismissed is due first, at 100 ms, so clearing IsActive is all that keeps it out of
            // the fired list.
            dismissed.IsActive = false;

            List<Reminder> fired = new List<Reminder>();
            ManualResetEvent signal = new ManualResetEvent(false);
            model.ReminderNotification += (s, e) => { lock (fired) fired.Add(e.Reminder); signal.Set(); };
            // The wait below blocks the test thread, so the handler runs on another thread; hence
            // the lock around the list.
            model.Appointments.Add(appointment);

            Assert.True(signal.WaitOne(5000));
            Thread.Sleep(300);
            lock (fired)
                Assert.Equal(new[] { due }, fired.ToArray());
            // Adding the reminder to the appointment set its Appointment reference back to it.
            Assert.Same(appointment, due.Appointment);

            // Snoozed, the reminder comes again.
            signal.Reset();
            // Snoozing gives the reminder a new due time, and it fires again.
            due.Snooze(DateTime.Now.AddMilliseconds(100));
            Assert.True(signal.WaitOne(5000));

            // A model that is disposed reports nothing more.
            signal.Reset();
            due.Snooze(DateTime.Now.AddMilliseconds(100));
            // The snooze is due 100 ms later, so Dispose must stop that notice for the 600 ms wait
            // to time out.
            model.Dispose();
            Assert.False(signal.WaitOne(600));
        }

        [Fact]
        public void StartTimeReachedIsRaisedForAppointmentsThatAskForIt()
        {
            CalendarModel model = new CalendarModel();
            Appointment asks = new Appointment(DateTime.Now.AddMilliseconds(100), DateTime.Now.AddMinutes(30), "asks");
            // Only the appointment whose StartTimeAction asks for the event is reported; silent
            // starts earlier, at 50 ms, yet never appears.
            asks.StartTimeAction = eStartTimeAction.StartTimeReachedEvent;
            Appointment silent = new Appointment(DateTime.Now.AddMilliseconds(50), DateTime.Now.AddMinutes(30), "silent");
            List<Appointment> started = new List<Appointment>();
            ManualResetEvent signal = new ManualResetEvent(false);
            model.AppointmentStartTimeReached += (s, e) => { lock (started) started.Add(e.Appointment); signal.Set(); };
            model.Appointments.Add(asks);
            model.Appointments.Add(silent);

            Assert.True(signal.WaitOne(5000));
            Thread.Sleep(200);
            lock (started)
                Assert.Equal(new[] { asks }, started.ToArray());
        }
    }
}
