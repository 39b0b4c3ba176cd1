/*
 * Contract for random numbers where, by parameter names, float ranges include both ends and int
 * ranges exclude the upper bound. The seeded overloads take an explicit seed, and GetNextSeed
 * derives one seed from the previous.
 */
namespace Code.Gameplay.Common.Random
{
    public interface IRandomService
    {
        float Range(float inclusiveMin, float inclusiveMax);
        int Range(int inclusiveMin, int exclusiveMax);
        float Next();
        bool Chance(float value);
        float Range(float inclusiveMin, float inclusiveMax, int seed);
        int GetInitSeed();
        int GetNextSeed(int previousSeed);
        int Range(int inclusiveMin, int exclusiveMax, int seed);
    }
}
