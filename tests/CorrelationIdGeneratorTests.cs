/*
 * Checks that CorrelationIdGenerator returns distinct ids that are lowercase GUIDs in the
 * hyphenated D format.
 */
using System;
using EasyNetQ;
using Xunit;

namespace Tests
{
    public class CorrelationIdGeneratorTests
    {
        [Fact]
        public void Each_call_gives_a_new_lowercase_guid_in_D_form()
        {
            var first = CorrelationIdGenerator.GetCorrelationId();
            var second = CorrelationIdGenerator.GetCorrelationId();

            Assert.NotEqual(first, second);
            foreach (var id in new[] { first, second })
            {
                // The D format is 32 hex digits plus four hyphens, which makes 36 characters.
                Assert.Equal(36, id.Length);
                Assert.Equal(id.ToLowerInvariant(), id);
                Assert.True(Guid.TryParseExact(id, "D", out _));
            }
        }
    }
}
