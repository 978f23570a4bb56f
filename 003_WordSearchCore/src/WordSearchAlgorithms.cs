/*
 * Registers the built-in generator and solver instances and looks them up by Name, ignoring case.
 * An unknown name throws ArgumentException listing the available names. The instances are static
 * and shared by every caller.
 */
using WordSearch.Core.Generation;
using WordSearch.Core.Solving;

namespace WordSearch.Core;

public static class WordSearchAlgorithms
{
    public static IReadOnlyList<IWordSearchGenerator> Generators { get; } =
    [
        new BacktrackingGenerator(),
        new RandomPlacementGenerator()
    ];

    public static IReadOnlyList<IWordSearchSolver> Solvers { get; } =
    [
        new BruteForceSolver(),
        new TrieSolver(),
        new HashSetSolver()
    ];

    public static IWordSearchGenerator GetGenerator(string name)
    {
        // FirstOrDefault returns the earliest registered match, so if two entries share a name,
        // the first one listed wins.
        return Generators.FirstOrDefault(generator => generator.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException($"Unknown generator '{name}'. Available: {string.Join(", ", Generators.Select(g => g.Name))}");
    }

    public static IWordSearchSolver GetSolver(string name)
    {
        return Solvers.FirstOrDefault(solver => solver.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException($"Unknown solver '{name}'. Available: {string.Join(", ", Solvers.Select(s => s.Name))}");
    }
}
