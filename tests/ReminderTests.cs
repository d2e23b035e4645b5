/*
 * Checks local reminders scheduled through NotificationPlugin. Pausing or quitting schedules five
 * messages from a fixed set and cancels the earlier batch. Night-time trigger hours are moved to
 * the morning, and removing one reminder leaves the others. Times reads the scheduled entries
 * ordered by key and converts their millisecond triggers to local time.
 */
using System;
using System.Linq;
using DRARITEC.NotificationAndroid;
using DRARITEC.Zalravio.Notifications;
using JavaStandIns;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ReminderTests : GameTest
	{
		static DateTime[] Times() => NotificationPlugin.Scheduled.OrderBy(n => n.Key)
			.Select(n => DateTimeOffset.FromUnixTimeMilliseconds(n.Value.TriggerAtMillis).LocalDateTime).ToArray();

		[Fact]
		public void PauseAndQuitScheduleFiveLocalizedRemindersAndReplaceTheOldOnes()
		{
			Launch();
			Host.Pause();

			var first = NotificationPlugin.Scheduled.Keys.ToArray();
			Assert.Equal(5, first.Length);
			Assert.All(NotificationPlugin.Scheduled.Values, n => Assert.Contains(n.Message,
				new[] { "The bears miss you!", "Come and play with the bears.", "A new day on the map is waiting." }));
			var times = Times();
			// Offsets from the first reminder must be 1, 2, 6 and 29 days, rounded to three
			// decimals so seconds between scheduling calls do not matter.
			Assert.Equal(new[] { 1.0, 2, 6, 29 }, times.Skip(1).Select(t => Math.Round((t - times[0]).TotalDays, 3)));

			Host.Resume();
			Host.Pause();
			Assert.Equal(5, NotificationPlugin.Scheduled.Count);
			// No key survives from the first batch, so a new pause replaces the reminders rather
			// than adding to them.
			Assert.Empty(NotificationPlugin.Scheduled.Keys.Intersect(first));

			first = NotificationPlugin.Scheduled.Keys.ToArray();
			Host.Quit();
			Assert.Equal(5, NotificationPlugin.Scheduled.Count);
			Assert.Empty(NotificationPlugin.Scheduled.Keys.Intersect(first));
		}

		[Theory]
		[InlineData(2, 7)]
		[InlineData(15, 0)]
		[InlineData(22, 11)]
		public void NightRemindersMoveToNineInTheMorning(int localHour, int shiftHours)
		{
			Launch();
			string tz = Environment.GetEnvironmentVariable("TZ");
			// Maps the wanted local hour to a UTC offset in -12..11. For local hour 2 at 10 UTC:
			// (2 - 10 + 36) % 24 - 12 = -8, a zone eight hours behind.
			int offset = (localHour - DateTime.UtcNow.Hour + 36) % 24 - 12;
			try
			{
				// Etc/GMT zone names carry the inverted sign, so eight hours behind UTC is
				// Etc/GMT+8. ClearCachedData makes DateTime.Now pick up the new TZ.
				Environment.SetEnvironmentVariable("TZ", offset == 0 ? "Etc/GMT" : "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
				TimeZoneInfo.ClearCachedData();
				var now = DateTime.Now;
				Assert.Equal(localHour, now.Hour);
				Host.Pause();

				// The first reminder is expected one day ahead plus the shift: 2 o'clock moves 7
				// hours to 9, 22 moves 11 hours to 9 the next morning, and 15 stays. The window
				// allows one second early and a minute late.
				Assert.InRange((Times()[0] - now.AddHours(shiftHours).AddDays(1)).TotalSeconds, -1, 60);
			}
			finally
			{
				// Restored in finally so later tests run in the original time zone.
				Environment.SetEnvironmentVariable("TZ", tz);
				TimeZoneInfo.ClearCachedData();
			}
		}

		[Fact]
		public void ARemovedReminderCancelsOnlyItself()
		{
			var keep = new NotificationAndroid(new Notification { Message = "keep", Time = DateTime.Now.AddDays(1) });
			var drop = new NotificationAndroid(new Notification { Message = "drop", Time = DateTime.Now.AddDays(1) });
			drop.RemoveNotification();

			// Only the removed reminder's entry is gone from the schedule.
			Assert.Equal(new[] { "keep" }, NotificationPlugin.Scheduled.Values.Select(n => n.Message));
		}
	}
}
